// Stand-in for UnityEngine's Resources, written for this project: no assets exist, so Load gives what the game's start
// code makes for that path (Engine.ResourceComposer), else a blank placeholder of the kind the game expects there (one
// per path, as the engine returns the same asset each time).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (s_Cache.TryGetValue(path, out asset) && asset) return asset;
            int slash = path.LastIndexOf('/');
            string name = slash < 0 ? path : path.Substring(slash + 1);
            asset = Engine.ResourceComposer != null ? Engine.ResourceComposer(path) : null;
            if ((object)asset != null) { }
            else if (path.StartsWith("Loops/"))
                asset = new AudioClip();
            else if (path.StartsWith("Transition Textures/") || path.StartsWith("_Colorful/Textures/"))
                asset = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            else
                asset = Engine.MakePrefab(name);   // a prefab with no components
            asset.name = name;
            s_Cache[path] = asset;
            return asset;
        }
    }
}
