using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The main screen: the bottom bar and an item for each boss not yet killed.
    /// </summary>
    public class MainGamePanel : AbstractPanel
    {
        [SerializeField]
        private BottomUI m_BottomUI;

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_BottomUI.Init();
            foreach (TDBossConfig boss in TDBossConfigTable.dataList)
            {
                if (!TSingleton<GameDataMgr>.S.GetBossData().IsBossKilled(boss.bossID))
                {
                    GameObject item = new GameObject("Boss" + boss.bossID);
                    item.transform.SetParent(transform, false);
                    item.AddComponent<BossItemView>().SetItem(boss.bossID);
                }
            }
        }
    }
}
