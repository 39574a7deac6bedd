// Stand-in for UnityEngine's assets and their loading: Texture2D, Sprite, Material, Shader,
// Resources, AssetBundle, ParticleSystem and Renderer. Every asset is a blank placeholder: a
// prefab holds what the parts list names, an image is a blank texture.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture.name };
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public sealed class Material : Object
    {
        public Shader shader;
    }

    public sealed class ParticleSystem : Component
    {
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public static class Resources
    {
        private static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        static Resources()
        {
            Host.onReset += () => s_Loaded.Clear();
        }

        /// <summary>
        /// A Material where the parts list says so, else a prefab holding the parts it names.
        /// </summary>
        public static Object Load(string path)
        {
            if (!s_Loaded.TryGetValue(path, out Object asset))
            {
                asset = Parts.IsMaterial(path) ? new Material { name = path } : Parts.MakePrefab(path);
                s_Loaded[path] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Texture2D))
            {
                return Load(path) as T;
            }
            string key = "image:" + path;
            if (!s_Loaded.TryGetValue(key, out Object image))
            {
                image = new Texture2D(100, 100) { name = path };
                s_Loaded[key] = image;
            }
            return (T)image;
        }
    }

    public sealed class AssetBundle : Object
    {
        private static HashSet<string> s_LoadedPaths = new HashSet<string>();

        static AssetBundle()
        {
            Host.onReset += () => s_LoadedPaths.Clear();
        }

        /// <summary>
        /// Null while a bundle from that file is still loaded, as in Unity.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return s_LoadedPaths.Add(path) ? new AssetBundle { name = path } : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_LoadedPaths.Remove(name);
        }

        public Object LoadAsset(string name)
        {
            return Resources.Load(name);
        }
    }
}
