/*
 * Keeps loaded AssetBundles in a dictionary keyed by name, so other code can register, fetch and
 * release them; all of them are unloaded when the singleton is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public class AssetBundleLoadManager_Old : PELRINEXMonoSingleton<AssetBundleLoadManager_Old>
{
    /// <summary>
    /// A key may map to a null bundle, so every reader checks for null before unloading.
    /// </summary>
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    #region Override methods
    protected override void OnSingletonDestroy()
    {
        if (bundles.Count == 0) return;

        // Null entries are skipped, and every other bundle is unloaded with true, which also
        // destroys the objects loaded from it.
        IEnumerator enumerator = bundles.Values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current == null) continue;

            AssetBundle assetBundle = (AssetBundle)enumerator.Current;
            assetBundle.Unload(true);
        }

        bundles.Clear();
    }
    #endregion

    #region Inner methods
    /// <summary>
    /// 지정된 AssetBundle명으로 AssetBundle을 추가한다.
    /// </summary>
    /// <param name="bundleName">Target AssetBundle Name</param>
    /// <param name="bundle">Target AssetBundle</param>
    public void AddBundle(string bundleName, AssetBundle bundle)
    {
        // When the name is already registered, the old bundle is unloaded with true before the new
        // one takes its place, so two bundles never stay registered under one name.
        if (bundles.ContainsKey(bundleName))
        {
            if (bundles[bundleName] != null)
            {
                bundles[bundleName].Unload(true);
                bundles[bundleName] = null;
            }
            bundles[bundleName] = bundle;
        }
        else
        {
            bundles.Add(bundleName, bundle);
        }
    }

    /// <summary>
    /// 지정된 AssetBundle명으로 AssetBundle을 제거한다.
    /// </summary>
    /// <param name="bundleName">Target AssetBundle Name</param>
    public void RemoveBundle(string bundleName)
    {
        if (bundles.ContainsKey(bundleName))
        {
            // Unload(false) frees the bundle but leaves any assets already loaded from it alive,
            // unlike the full unload used in AddBundle and on destroy.
            if (bundles[bundleName] != null)
                bundles[bundleName].Unload(false);
            bundles.Remove(bundleName);
        }
    }

    /// <summary>
    /// 지정된 AssetBundle명으로 AssetBundle를 반환한다.
    /// </summary>
    /// <param name="bundleName">Target AssetBundle Name</param>
    public AssetBundle GetBundle(string bundleName)
    {
        AssetBundle bundle = null;
        // An unknown name leaves bundle null, so callers get null rather than an exception.
        bundles.TryGetValue(bundleName, out bundle);
        return bundle;
    }
    #endregion
}
