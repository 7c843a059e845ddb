// Stand-in for UnityEngine.Resources, TextAsset and Texture2D (Unity is not on this machine): prefabs are GameObjects
// the host registers; text assets are read from Resources/<path>.xml|.txt|.csv|.json|.bytes beside the program;
// any other path is a blank texture (there is no art here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".csv", ".json", ".bytes" };

        // The prefab becomes an asset: out of the scene, no messages, never destroyed by a scene load.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.asset = true;
            Engine.Unregister(prefab);
            assets[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object o)) return o;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { text = File.ReadAllText(file), name = Path.GetFileName(path) };
            }
            return assets[path] = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = Path.GetFileName(path) };
        }
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public enum TextureFormat { RGB24 = 3 }
    public class Texture : Object { }

    // A blank texture: no pixels are kept.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }
}
