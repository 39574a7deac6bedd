/*
 * Singleton that loads UI prefabs through one ResLoader, registers them as named pools in
 * GameObjectPoolMgr, then hands out and takes back pooled instances. Init must run before any
 * Spawn method, since the pools exist only after InitGameObjectPools. Spawn methods log an error
 * and return null when the pool yields nothing, so callers must check the result.
 */
using UnityEngine;
using Qarth;


namespace SydaTia.Game
{
    public class UILoader : TSingleton<UILoader>
    {
        private ResLoader m_UIResLoader;

        public void Init()
        {
            // The loader is allocated under the name "UIResLoader" and held in m_UIResLoader for
            // the pool setup below.
            m_UIResLoader = ResLoader.Allocate("UIResLoader");
            InitGameObjectPools();
        }

        private void InitGameObjectPools()
        {
            // The pool names registered here must match the names the Spawn methods pass to
            // Allocate.
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("CoinRewardEffect", m_UIResLoader.LoadSync("CoinRewardEffect") as GameObject, 100, 20);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("TobaccoObj", m_UIResLoader.LoadSync("TobaccoObj") as GameObject, 2, 1);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("WineObj", m_UIResLoader.LoadSync("WineObj") as GameObject, 2, 1);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("AddGansterEffect", m_UIResLoader.LoadSync("AddGansterEffect") as GameObject, 5, 1);
        }

        public GameObject SpawnWineObj()
        {
            GameObject go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("WineObj");
            if (go == null)
            {
                Log.e("SpawnCoinReward, wine obj is null");
            }
            return go;
        }
        public GameObject SpawnTobaccoObj()
        {
            GameObject go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("TobaccoObj");
            if (go == null)
            {
                Log.e("SpawnCoinReward, tobocco obj is null");
            }
            return go;
        }
        public GameObject SpawnCoinReward()
        {
            GameObject go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("CoinRewardEffect");
            if (go == null)
            {
                Log.e("SpawnCoinReward, coin effect is null");
            }
            return go;
        }
        public GameObject SpawnAddGanster()
        {
            GameObject go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("AddGansterEffect");
            if (go == null)
            {
                Log.e("SpawnCoinReward, coin effect is null");
            }
            return go;
        }

        /// <summary>
        /// CoinReward calls this from RecycleSelf once its fade-out finishes, which hands the
        /// object back to GameObjectPoolMgr.
        /// </summary>
        public void RecycleObj(GameObject go)
        {
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(go);
        }
    }
}
