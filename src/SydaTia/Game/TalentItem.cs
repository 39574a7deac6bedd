/*
 * Drives one talent upgrade row. It joins a talent's config entry with its saved level and shows
 * the level, description, price and progress, then upgrades the level when the buy button is
 * clicked. The talent id is set in the inspector and read once in Start, so both data objects stay
 * fixed for the row's lifetime. A diamond-priced level is paid from the player's diamonds on the
 * spot, while a money-priced one starts a store purchase instead. The row also listens for diamond
 * changes to re-check affordability, and for talent-upgrade events to redraw itself.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TalentItem : EventObj
    {
        [SerializeField]
        private Text m_LevelText;
        [SerializeField]
        private Text m_LevelNumText;
        [SerializeField]
        private Image m_IconImage;
        [SerializeField]
        private Text m_DescriptionText;
        [SerializeField]
        private Button m_BuyBtn;
        [SerializeField]
        private Text m_MoneyText;
        [SerializeField]
        private Image m_ProgressBar;

        /// <summary>
        /// Defaults to -1 and must be set on each instance; Init uses it as the key into both the
        /// config table and the save data.
        /// </summary>
        [SerializeField]
        private int m_TalentId = -1;

        private TDPassiveSkillConfigTable.TalentItemData m_TalentItemConfigData;
        private TalentData.TalentItemData m_TalentSaveData;

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            m_TalentItemConfigData = TDPassiveSkillConfigTable.GetTalentItemData(m_TalentId);
            m_TalentSaveData = TSingleton<GameDataMgr>.S.GetTalentData().GetTalentData(m_TalentId);

            m_LevelText.text = TDLanguageTable.Get("Passive_LevelTitle") + ":";
            RefreshLevelText();

            // Shows the value for the displayed level. The saved level is zero-based, so with
            // skillValue 5 and saved level 2 the text gets 15 while the level label reads 3.
            m_DescriptionText.text = string.Format(TDLanguageTable.Get(m_TalentItemConfigData.description),
                (m_TalentItemConfigData.skillValue * (m_TalentSaveData.level + 1)));

            RefreshBuyBtn();
            RefreshProgressBar();

            m_BuyBtn.onClick.AddListener(() => 
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));
                // The saved level doubles as the index of the next cost, so costList needs an
                // entry for each level up to the cap.
                int nextLevel = m_TalentSaveData.level;
                TDPassiveSkillConfigTable.UpgradeTalentCost cost = m_TalentItemConfigData.costList[nextLevel];
                // Level 9 is the cap and matches the progress bar's divisor of 9; at the cap the
                // click ends here.
                if (nextLevel >= 9)
                {
                    return;
                }
                if (cost.costType == TDPassiveSkillConfigTable.CostType.Money)
                {
                    Log.i(" Buy all income skill ");
                    // This branch only starts the store flow; the level, texts and button are not
                    // refreshed here.
                    TMonoSingleton<PurchaseMgr>.S.DoPurchase(TDPurchaseTable.GetData("p7"));
                }
                else if (cost.costType == TDPassiveSkillConfigTable.CostType.Diamond)
                {
                    if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum() >= cost.num)
                    {
                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));
                        TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(-cost.num);
                        m_TalentSaveData.OnUpgrade();
                        RefreshLevelText();
                        m_DescriptionText.text = string.Format(TDLanguageTable.Get(m_TalentItemConfigData.description),
                        (m_TalentItemConfigData.skillValue * (m_TalentSaveData.level + 1)));
                        RefreshBuyBtn();
                        RefreshProgressBar();
                    }
                    else
                    {
                        Log.i("Diamond not enough");
                    }
                }
                // Runs after either branch, including when diamonds were short, so block upgrade
                // costs are recomputed on every click below the cap.
                TSingleton<GameDataMgr>.S.GetBlockData().RefreshAllBlockItemUpgradeCost();
            });

        }

        protected override void SetInterestEvent()
        {
            m_InteresetEvents = new int[]{
            (int)EventID.OnAddDiamondNum,
            (int)EventID.OnTalentUpgraded
            };
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            if (eventId == (int)EventID.OnAddDiamondNum)
            {
                RefreshBuyBtn();
            }
            else if (eventId == (int)EventID.OnTalentUpgraded)
            {
                int talentId = (int)param[0];
                // Only the row whose id is 1 reacts, and only to an event carrying its own id;
                // every other row ignores this event.
                if (m_TalentId == talentId && m_TalentId == 1)
                {
                    RefreshLevelText();
                    m_DescriptionText.text = string.Format(TDLanguageTable.Get(m_TalentItemConfigData.description),
                    (m_TalentItemConfigData.skillValue * (m_TalentSaveData.level + 1)));
                    RefreshBuyBtn();
                    RefreshProgressBar();
                }
            }
        }

        private void RefreshLevelText()
        {
            m_LevelNumText.text = (m_TalentSaveData.level + 1).ToString();
        }

        private void RefreshProgressBar()
        {
            // Float division keeps the fraction: saved level 3 gives a fill of 0.333, and level 9
            // gives a full bar.
            float percent = m_TalentSaveData.level / 9f;
            m_ProgressBar.fillAmount = percent;
        }

        private void RefreshBuyBtn()
        {
            int ownDiamondNum = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum();
            int nextLevel = m_TalentSaveData.level;
            // Only Diamond costs gate the button. Money costs leave the button's enabled state and
            // color as they were and only show the store price.
            TDPassiveSkillConfigTable.UpgradeTalentCost cost = m_TalentItemConfigData.costList[nextLevel];
            if (cost.costType == TDPassiveSkillConfigTable.CostType.Diamond)
            {
                //当资金足以购买时启用按钮，否则禁用按钮
                if (ownDiamondNum >= cost.num)
                {
                    m_BuyBtn.enabled = true;
                    m_BuyBtn.GetComponent<Image>().color = Color.white;
                }
                else
                {
                    m_BuyBtn.enabled = false;
                    m_BuyBtn.GetComponent<Image>().color = Color.gray;
                }
                m_MoneyText.text = cost.num.ToString();
            }
            else if (cost.costType == TDPassiveSkillConfigTable.CostType.Money)
            {
                m_MoneyText.text = GetPrice();
            }
        }

        private string GetPrice()
        {
            string key = "p7";
            TDPurchase purchaseData = TDPurchaseTable.GetData(key);
            // Prefers the store's localized price string. Otherwise it formats the stored price as
            // hundredths, so 199 becomes $1.99.
            if (!string.IsNullOrEmpty(purchaseData.localPriceString))
                return purchaseData.localPriceString;
            else
                return "$" + purchaseData.price / 100f;
        }

    }
}
