// Stand-in for the Qarth framework's resource loading and pools, written from the game's calls. A
// loader allocated as "ImageLoader" loads images, as blank textures; any other loads prefabs and
// assets, blank placeholders holding what the parts list names.
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class ResLoader
    {
        private string m_Name;

        public static ResLoader Allocate(string name)
        {
            return new ResLoader { m_Name = name };
        }

        public Object LoadSync(string assetName)
        {
            return m_Name == "ImageLoader" ? Resources.Load<Texture2D>(assetName) : Resources.Load(assetName);
        }

        public void Recycle2Cache()
        {
        }
    }

    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private class Pool
        {
            public GameObject prefab;
            public int maxCount;
            public Stack<GameObject> free = new Stack<GameObject>();
        }

        private Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();
        private Dictionary<GameObject, Pool> m_Owners = new Dictionary<GameObject, Pool>();

        public void AddPool(string poolName, GameObject prefab, int maxCount, int initCount)
        {
            Pool pool = new Pool { prefab = prefab, maxCount = maxCount };
            m_Pools[poolName] = pool;
            for (int i = 0; i < initCount; i++)
            {
                Recycle(Create(pool));
            }
        }

        /// <summary>
        /// An active instance from the pool, or null for a pool that was never added.
        /// </summary>
        public GameObject Allocate(string poolName)
        {
            if (!m_Pools.TryGetValue(poolName, out Pool pool))
            {
                return null;
            }
            GameObject go = pool.free.Count > 0 ? pool.free.Pop() : Create(pool);
            go.SetActive(true);
            return go;
        }

        public void Recycle(GameObject go)
        {
            if (m_Owners.TryGetValue(go, out Pool pool) && pool.free.Count < pool.maxCount)
            {
                go.SetActive(false);
                pool.free.Push(go);
            }
            else
            {
                m_Owners.Remove(go);
                Destroy(go);
            }
        }

        private GameObject Create(Pool pool)
        {
            GameObject go = Instantiate(pool.prefab, transform);
            m_Owners[go] = pool;
            return go;
        }
    }
}
