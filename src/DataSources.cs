/*
 * Two IValueResolver loaders return text for a key: one loads a TextAsset through Unity Resources,
 * and the other reads a file path from disk. Both first set the output to an empty string and
 * return false on any exception instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Spine;
using PELRINEX.Libs;

public static class DataSources {
    /// <summary>
    /// UnityEngine.Resource 에서 읽어오기
    /// </summary>
    public class ResourceTextLoader : IValueResolver {
        public ResourceTextLoader() { }

        public bool TryResolve(string url, out string datas) {
            datas = string.Empty;
            try {
                // When nothing loads or the asset is not a TextAsset, the as cast gives null.
                // Reading text then throws, and the catch turns that into false.
                TextAsset textasset = Resources.Load(url) as TextAsset;
                datas = textasset.text;
                return true;
            } catch(Exception) {
                return false;
            }
        }
    }
    /// <summary>
    /// Local path 불러오기
    /// </summary>
    public class FileTextLoader : IValueResolver {
        public FileTextLoader() { }

        public bool TryResolve(string url, out string datas) {
            datas = string.Empty;
            try {
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing.
                using(FileStream fs = new FileStream(url, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                    // Encoding.Default is used unless a byte order mark is found, because
                    // detection is enabled.
                    using(StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default, true)) {
                        datas = sr.ReadToEnd();
                    }
                    return true;
                }
            } catch(Exception) {
                return false;
            }
        }

    }

}
