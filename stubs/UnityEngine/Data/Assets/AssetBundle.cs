// Stand-in for UnityEngine.AssetBundle: LoadFromFile gives null when the file is missing or already loaded;
// GetAllLoadedAssetBundles lists those loaded and not unloaded (EngineLoop.Reset unloads all). Unity's
// bundle format is not read; a bundle file that is a zip archive (the stand-in's own format) holds its entries as
// assets named by file name without extension: TextAsset from the bytes, Texture2D/Sprite from an image.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly Dictionary<string, AssetBundle> sLoaded = new Dictionary<string, AssetBundle>();
        private readonly Dictionary<string, byte[]> mEntries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private string mPath;

        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string full = Path.GetFullPath(path);
            AssetBundle bundle = new AssetBundle();
            lock (sLoaded)
            {
                if (sLoaded.ContainsKey(full))
                {
                    Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
                sLoaded[full] = bundle;
            }
            bundle.mPath = full;
            bundle.name = Path.GetFileName(path);
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(full))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.Name.Length == 0)
                        {
                            continue;
                        }
                        using (Stream s = entry.Open())
                        using (MemoryStream m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            bundle.mEntries[Path.GetFileNameWithoutExtension(entry.Name)] = m.ToArray();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
            }
            // A file that is not a zip archive still returns a bundle, one with no entries, where
            // Unity logs an error and returns null for a file it cannot read as a bundle.
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            lock (sLoaded)
            {
                return new List<AssetBundle>(sLoaded.Values);
            }
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle bundle in GetAllLoadedAssetBundles())
            {
                bundle.Unload(unloadAllObjects);
            }
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        /// <summary>
        /// Each call builds a new asset object from the stored bytes, so loading the same name
        /// twice gives two distinct objects, while Unity returns the same instance.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            byte[] data;
            if (name == null || !mEntries.TryGetValue(Path.GetFileNameWithoutExtension(name), out data))
            {
                return null;
            }
            Object asset = null;
            if (type.IsAssignableFrom(typeof(TextAsset)) && type != typeof(Object))
            {
                asset = new TextAsset(data);
            }
            else if (type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite))
            {
                Texture2D tex = new Texture2D(2, 2);
                if (tex.LoadImage(data))
                {
                    tex.name = name;
                    asset = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
                }
            }
            else if (type == typeof(Object))
            {
                Texture2D tex = new Texture2D(2, 2);
                asset = tex.LoadImage(data) ? tex : new TextAsset(data);
            }
            if (asset != null)
            {
                asset.name = name;
            }
            return asset;
        }

        /// <summary>
        /// The argument is ignored and assets already loaded stay alive, whereas Unity destroys
        /// them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            lock (sLoaded)
            {
                if (mPath != null)
                {
                    sLoaded.Remove(mPath);
                }
            }
            mEntries.Clear();
        }
    }
}
