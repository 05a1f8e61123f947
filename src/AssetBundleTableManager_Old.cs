/*
 * Runs the table patch flow in two coroutines. CheckPatchList fetches a GameSparks patch list and
 * asks GameSparks for a download URL per row, then sorts each bundle into pendingBundles when its
 * version is missing from the Unity cache, or into cachedBundles when it is cached. If anything is
 * pending, a PatchDlg shows the total size and waits for confirmation; otherwise DownloadTables
 * starts at once. DownloadTables fetches pending bundles with progress, loads cached ones from the
 * cache, and registers both with AssetBundleLoadManager_Old. It then exposes the bundle named
 * "table" for LoadTextAsset. The three completion flags report how far the flow has got.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using PELRINEX.Libs;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class AssetBundleTableManager_Old : PELRINEXMonoSingleton<AssetBundleTableManager_Old>
{
    /// <summary>
    /// Handles kept so a restarted check can stop coroutines that are still running before starting
    /// new ones.
    /// </summary>
    private IEnumerator patchCheckRoutine;
    private IEnumerator tablePatchRoutine;

    private List<BundleEntry> pendingBundles = new List<BundleEntry>();
    private List<BundleEntry> cachedBundles = new List<BundleEntry>();

    public AssetBundle assetBundle { get; private set; }
    public bool isPatchListComplete { get; private set; }
    public bool isCashPopupClose { get; private set; }
    public bool isTablePatchComplete { get; private set; }

    #region Override methods
    protected override void OnSingletonDestroy()
    {
        pendingBundles.Clear();
        cachedBundles.Clear();
        assetBundle = null;
        // The registered "table" bundle is released with Unload(false), so assets already loaded
        // from it stay alive.
        PELRINEXMonoSingleton<AssetBundleLoadManager_Old>.Instance.RemoveBundle("table");
    }
    #endregion


    /// <summary>
    /// Returns the live list and not a copy; DownloadTables clears it once the downloads finish.
    /// </summary>
    public List<BundleEntry> GetPendingBundles()
    {
        return pendingBundles;
    }

    /// <summary>
    /// Entry point, and also the retry action of the network-error popups: it resets the lists and
    /// flags and stops both coroutines, so a retry always starts from a clean state.
    /// </summary>
    public void StartPatchCheck()
    {
        pendingBundles.Clear();
        cachedBundles.Clear();

        isPatchListComplete = false;
        isCashPopupClose = false;
        isTablePatchComplete = false;

        if (patchCheckRoutine != null)
        {
            StopCoroutine(patchCheckRoutine);
            patchCheckRoutine = null;
        }

        if (tablePatchRoutine != null)
        {
            StopCoroutine(tablePatchRoutine);
            tablePatchRoutine = null;
        }

        patchCheckRoutine = CheckPatchList();
        StartCoroutine(patchCheckRoutine);
    }


    /// <summary>
    /// Only valid once isTablePatchComplete is true, because assetBundle stays null until
    /// DownloadTables assigns it.
    /// </summary>
    public TextAsset LoadTextAsset(string assetName)
    {
        if (string.IsNullOrEmpty(assetName)) return null;

        if (!assetBundle.Contains(assetName)) return null;

        return assetBundle.LoadAsset<TextAsset>(assetName);
    }

    #region Inner methods
    private IEnumerator CheckPatchList()
    {
        WWW patchWWW = null;
        bool isRequestFailed = false;

        // AssetBundle을 생성하여 GameSparks에 요청한다.
        new GetDownloadableRequest().SetShortCode("TestPatch").Send((response) =>
        {
            if (!response.HasErrors)
            {
                patchWWW = new WWW(response.Url);
            }
            else
            {
                isRequestFailed = true;
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, response.Errors.JSON, 1);
                // Confirming the notice checks the patch list again.
                PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Network_Check, StartPatchCheck);
            }
        });

        // Request가 끝날때까지 대기한다.
        while (patchWWW == null && !isRequestFailed)
            yield return null;

        // A null WWW here means the request failed; the popup's confirm action calls
        // StartPatchCheck to run the whole check again.
        if (patchWWW == null)
            yield break;

        while (!patchWWW.isDone)
            yield return null;

        // A download error is only logged, and parsing continues with whatever text the WWW holds.
        if (patchWWW.error != null)
            Debug.LogErrorFormat("patchWWW Error : {0}", patchWWW.error);

        // Caching Class가 준비될때까지 대기
        while (!Caching.ready)
            yield return null;

        // Carriage returns become spaces so that CRLF lists split cleanly on '\n'. Each row must
        // hold bundle name, download short code and version; for example, "a,b,7" gives bundle a,
        // short code b and version 7. int.Parse accepts the trailing space left on the last field.
        string[] versionRows = patchWWW.text.Replace('\r', ' ').Split('\n');
        for (int i = 0; i < versionRows.Length; i++)
        {
            string[] temp = versionRows[i].Split(',');
            if (temp.Length < 3)
                continue;

            // 해당 테이블이 갱신됬는지 체크한다.
            bool isRequestComplete = false;

            // AssetBundle을 생성하여 GameSparks에 요청한다.
            new GetDownloadableRequest().SetShortCode(temp[1]).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    isRequestComplete = true;

                    int version = int.Parse(temp[2]);
                    // A version missing from Unity's cache for this URL marks the bundle for
                    // download; a cached version is later loaded straight from the cache without
                    // asking the user.
                    bool isCached = Caching.IsVersionCached(response.Url, version);
                    if (!isCached) // 캐싱 파일이 없는 경우는 업데이트 대상
                    {
                        // AssetBundle의 Cached 버전을 갱신한다.
                        bool result = Caching.ClearAllCachedVersions(temp[0]);

                        BundleEntry t = new BundleEntry();
                        // The entry is added before its fields are filled; this works because
                        // BundleEntry is a class and the list holds the same reference.
                        pendingBundles.Add(t);

                        t.url = response.Url;
                        t.bundleName = temp[0];
                        t.size = response.Size.GetValueOrDefault();
                        t.version = version;
                    }
                    else // 캐싱 파일이 있는 경우 AssetBundle을 로드해 놓는다.
                    {
                        BundleEntry t = new BundleEntry();
                        cachedBundles.Add(t);

                        t.url = response.Url;
                        t.bundleName = temp[0];
                        t.size = response.Size.GetValueOrDefault();
                        t.version = version;
                    }
                }
                else
                {
                    isRequestComplete = true;
                    isRequestFailed = true;
                    Debug.LogErrorFormat("TestTable Download Request : {0}", response.Errors.JSON);
                    PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Network_Check, StartPatchCheck);
                }
            });

            // Each row's request is awaited before the next one is sent, so the rows are resolved
            // one at a time and in order.
            while (!isRequestComplete)
                yield return null;

            // On failure the coroutine ends with isPatchListComplete still false; the popup's
            // StartPatchCheck is the only way forward.
            if (isRequestFailed)
            {
                patchWWW.Dispose();
                yield break;
            }
        }

        // W.W.W 제거
        patchWWW.Dispose();

        // Only bundles that need a download count toward the size shown; for example, 5,242,880
        // bytes displays as "5.00 MB".
        if (pendingBundles.Count != 0)
        {
            // 갱신된 AssetBundle화일 크기를 합산한다.
            long totalSize = 0;
            for (int i = 0; i < pendingBundles.Count; i++)
            {
                totalSize += pendingBundles[i].size;
            }

            string sizeString = string.Format("{0:F2} MB", totalSize / 1024f / 1024f);

            PatchDlg temp = UiHelper.OpenDialog<PatchDlg>();
            // Confirming starts the download, while cancelling calls OnPatchCancel, which quits
            // the application.
            temp.ShowConfirmation(sizeString, StartTablePatch, OnPatchCancel);
        }
        else
        {
            StartTablePatch();
        }

        // This is set as soon as the dialog is shown, so it means the list is built, not that the
        // user confirmed or that the download finished.
        isPatchListComplete = true;
    }


    /// <summary>
    /// Stops any earlier download coroutine first, so two DownloadTables runs never register
    /// bundles at the same time.
    /// </summary>
    private void StartTablePatch()
    {
        isTablePatchComplete = false;

        if (tablePatchRoutine != null)
        {
            StopCoroutine(tablePatchRoutine);
            tablePatchRoutine = null;
        }
        tablePatchRoutine = DownloadTables();
        StartCoroutine(tablePatchRoutine);
    }


    /// <summary>
    /// Downloads and registers the bundles chosen by CheckPatchList. It depends on both lists
    /// having been filled by that coroutine.
    /// </summary>
    private IEnumerator DownloadTables()
    {
        // 대기
        yield return null;

        // Caching Class가 준비될때까지 대기
        while (!Caching.ready)
            yield return null;

        if (pendingBundles.Count != 0)
        {
            // Reuses the PatchDlg opened by the confirmation step and reopens it if hidden, which
            // covers the case where it was closed or never shown.
            PatchDlg gt = UiHelper.GetDialog<PatchDlg>();
            if (!gt.Visible)
                gt.OnOpen();
            gt.ShowDownload();

            for (int i = 0; i < pendingBundles.Count; i++)
            {
                // Progress takes a fraction of the current bundle, its 1-based position and the
                // total count; for example, the second of three bundles starts at (0, 2, 3).
                gt.SetProgress(0, i + 1, pendingBundles.Count);

                // AssetBundle을 생성한다.
                using (UnityWebRequest request = UnityWebRequest.GetAssetBundle(pendingBundles[i].url, (uint)pendingBundles[i].version, 0))
                {
                    UnityWebRequestAsyncOperation operation = request.SendWebRequest();

                    while (!operation.isDone)
                    {
                        // The fraction is downloaded bytes over the size GameSparks reported;
                        // 524,288 of 1,048,576 bytes gives 0.5.
                        gt.SetProgress(operation.webRequest.downloadedBytes / (float)pendingBundles[i].size, i + 1, pendingBundles.Count);
                        yield return null;
                    }

                    // Errors are reported, yet the loop carries on and still calls GetContent and
                    // AddBundle for this entry.
                    if (operation.webRequest.isHttpError || operation.webRequest.isNetworkError)
                    {
                        string errorMessage = string.Format("{0}", operation.webRequest.error);
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errorMessage, 1);
                    }

                    // Download가 완료되면 100% 표시해준다.
                    gt.SetProgress(operation.webRequest.downloadedBytes / (float)pendingBundles[i].size, i + 1, pendingBundles.Count);

                    // AssetBundleManager에 AssetBundle을 추가
                    AssetBundle assetBundle = DownloadHandlerAssetBundle.GetContent(request);
                    // AddBundle unloads and replaces any bundle already registered under the same
                    // name.
                    PELRINEXMonoSingleton<AssetBundleLoadManager_Old>.Instance.AddBundle(pendingBundles[i].bundleName, assetBundle);
                }

                // Forces a garbage collection after each download, before the next bundle is
                // requested.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }

            gt.Close();
            pendingBundles.Clear();
        }

        if (cachedBundles.Count != 0)
        {
            for (int i = 0; i < cachedBundles.Count; i++)
            {
                // AssetBundle을 생성한다.
                using (UnityWebRequest request = UnityWebRequest.GetAssetBundle(cachedBundles[i].url, (uint)cachedBundles[i].version, 0))
                {
                    // Cached bundles come from the Unity cache through the same URL and version,
                    // without progress updates or a dialog.
                    yield return request.SendWebRequest();

                    if (request.isHttpError || request.isNetworkError)
                    {
                        string errorMessage = string.Format("{0}", request.error);
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errorMessage, 1);
                    }

                    // AssetBundleManager에 AssetBundle을 추가
                    AssetBundle assetBundle = DownloadHandlerAssetBundle.GetContent(request);
                    PELRINEXMonoSingleton<AssetBundleLoadManager_Old>.Instance.AddBundle(cachedBundles[i].bundleName, assetBundle);
                }
            }

            cachedBundles.Clear();
        }

        // Only the bundle named "table" is exposed through assetBundle, and so through
        // LoadTextAsset.
        this.assetBundle = PELRINEXMonoSingleton<AssetBundleLoadManager_Old>.Instance.GetBundle("table");

        isTablePatchComplete = true;
    }


    #region Callback
    private void OnPatchCancel()
    {
        Application.Quit();
    }
    #endregion
    #endregion

    /// <summary>
    /// One patch-list row joined with its GameSparks response: the URL and size in bytes come from
    /// the response (size is 0 when absent), and the name and version come from the row.
    /// </summary>
    public class BundleEntry
    {
        public string url;
        public string bundleName;
        public long size;
        public int version;
    }
}
