/*
 * Runs one boss fight. Opening with a boss id resets both HP pools from the config tables, spawns
 * twenty fellows per side, slides the choose area in, and then starts the turntable and a
 * 100-second timer. Each press of the choose button asks the turntable whether the slot at its
 * current angle holds a bullet: a bullet adds one user attack, and anything else ends the choice
 * phase, as does the timer running out. The battle then alternates turns between m_UserRoot and
 * m_BossRoot. The roots send one event per hit, which this panel turns into HP loss, HP bar tweens
 * and removal of fellows in proportion to remaining HP, and the panel closes once a side's HP is
 * zero after a turn.
 */
using DG.Tweening;
using Qarth;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BossBattlePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_ChooseButton;

        [SerializeField]
        private Image m_TimerImage;

        [SerializeField]
        private Slider m_TimeRecorderSlider;

        [SerializeField]
        private Turntable m_Turntabele;

        [Header("Top")]
        [SerializeField]
        private Image m_UserIcon;

        [SerializeField]
        private Image m_BossIcon;

        [SerializeField]
        private Text UserAtk;

        [SerializeField]
        private Text BossAtk;

        [SerializeField]
        private Text m_UserHp;

        [SerializeField]
        private Text m_BossHp;

        [SerializeField]
        private Image m_UserHpImage;

        [SerializeField]
        private Image m_BossHpImage;

        [Header("MiddleBoss")]
        [SerializeField]
        private Transform m_BossStartFirstPos;

        [SerializeField]
        private Transform m_BossStartSecondPos;

        [SerializeField]
        private Transform m_BossEndFirstPos;

        [SerializeField]
        private Transform m_BossEndSecondPos;

        [SerializeField]
        private BossRoot m_BossRoot;

        [Header("MiddleBoss")]
        [SerializeField]
        private Transform m_UserStartFirstPos;

        [SerializeField]
        private Transform m_UserStartSecondPos;

        [SerializeField]
        private Transform m_UserEndFirstPos;

        [SerializeField]
        private Transform m_UserEndSecondPos;

        [SerializeField]
        private UserRoot m_UserRoot;


        /// <summary>
        /// Boss row loaded by RefreshValue; it supplies the boss HP and the displayed boss attack.
        /// </summary>
        private TDBossConfig m_BossConfig;

        /// <summary>
        /// Stays -1 until a panel open supplies args[0].
        /// </summary>
        private int m_BossID = -1;
        private List<UserFellow> m_UserFellowList = new List<UserFellow>();
        private List<BossFellow> m_BossFellowList = new List<BossFellow>();

        [SerializeField]
        private Transform m_RookiePrefab;

        [SerializeField]
        private Transform m_ChooseRoot;

        [SerializeField]
        private Text m_AtkCountText;

        private Vector3 m_FlipScale = new Vector3(-1, 1, 1);
        private Vector3 m_NormalScale = Vector3.one;

        /// <summary>
        /// Bullets collected on the turntable, which become the user's number of hits per turn.
        /// </summary>
        private int m_AtkCount;

        private int m_CurrentBossHP;

        private int m_CurrentUserHP;

        private int m_MaxBossHP;

        private int m_MaxUserHP;

        private TDBossConfigTable.WheelData m_WheelData;

        protected override void OnPanelOpen(params object[] args)
        {
            // Without arguments, nothing is registered, reset or spawned.
            if (args == null || args.Length == 0)
            {
                return;
            }
            // args[0] must be a boxed int, or the cast throws.
            m_BossID = (int)args[0];
            // Each handler runs once per hit that a root sends.
            RegisterEvent(EventID.OnBossAtkComplete, OnBossAtkComplete);
            RegisterEvent(EventID.OnUserAtkComplete, OnUserAtkComplete);
            // RefreshValue must run before InitUI, which reads m_BossConfig and the current HP
            // values.
            RefreshValue();
            InitUI();

            var resLoader = ResLoader.Allocate("Fellow");
            if (resLoader != null)
            {
                // A loaded Fellow prefab replaces the serialized m_RookiePrefab, and it must be
                // set before the Arrange calls below instantiate from it.
                m_RookiePrefab = (resLoader.LoadSync("Fellow") as GameObject).transform;
            }

            // Each count places two columns, so 10 gives 20 fellows per side, the same 20 that the
            // damage handlers scale remaining HP to.
            ArrangeUserRookie(10);
            ArrangeBossRookie(10);
            // The loader is released only after all instances exist.
            if (resLoader != null)
            {
                resLoader.Recycle2Cache();
            }

            // The turntable starts only once the choose area has finished its 1-second slide.
            m_ChooseRoot.DOLocalMoveY(-70.57f, 1f).OnComplete(() =>
            {
                m_Turntabele.Init(m_BossID, this);
                RunChooseProcess();
            });

            m_WheelData = TDBossConfigTable.GetWheelData(m_BossID);
           
        }

        private void RefreshValue()
        {
            m_BossConfig = TDBossConfigTable.GetData(m_BossID);
            m_UserHpImage.fillAmount = 1;
            m_BossHpImage.fillAmount = 1;
            m_MaxUserHP = m_CurrentUserHP = TDLevelConfigTable.GetCurrentPlayerHp();
            m_MaxBossHP = m_CurrentBossHP = m_BossConfig.hp;
            m_AtkCount = 0;
        }

        private void InitUI()
        {
            UserAtk.text = TDLevelConfigTable.GetCurrentPlayerATK().ToString();
            BossAtk.text = m_BossConfig.atk.ToString();

            m_UserHp.text = m_CurrentUserHP.ToString();
            m_BossHp.text = m_CurrentBossHP.ToString();
            m_AtkCountText.text = string.Empty;
        }

        private void RunChooseProcess()
        {
            m_TimerImage.fillAmount = 1;
            // The choice phase lasts 100 seconds unless a non-bullet pick starts the battle first.
            m_TimerImage.DOFillAmount(0, 100).OnComplete(() =>
            {
                if (m_Turntabele != null)
                {
                    m_Turntabele.StopRotate();
                }
                StartBattleProcess();
            });
        }

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_ChooseButton.onClick.AddListener(OnChooseButtonClick);
        }

        private void OnBossAtkComplete(int key,params object[] param)
        {
            // Clamp keeps HP between 0 and its current value, so overkill stops at 0 and a
            // negative attack cannot heal. For example, 30 HP hit by 50 goes to 0.
            m_CurrentUserHP = Mathf.Clamp(m_CurrentUserHP - TDBossConfigTable.GetBossATK(m_BossID), 0, m_CurrentUserHP);
            UpdateHpView();
            // The float cast keeps the fill ratio from integer truncation; 45 of 100 gives 0.45.
            float hpValue = m_CurrentUserHP / (float)m_MaxUserHP;
            m_UserHpImage.DOFillAmount(hpValue, 0.3f);
            OnBossApplyDamage();
        }

        private void OnUserAtkComplete(int key,params object[] param)
        {
            // Each user hit removes the player's current ATK, which is read again for every hit.
            m_CurrentBossHP = Mathf.Clamp(m_CurrentBossHP - TDLevelConfigTable.GetCurrentPlayerATK(), 0, m_CurrentBossHP);
            UpdateHpView();
            float hpValue = m_CurrentBossHP / (float)m_MaxBossHP;
            m_BossHpImage.DOFillAmount(hpValue, 0.3f);
            OnUserApplyDamage();
        }

        private void UpdateHpView()
        {
            m_UserHp.text = m_CurrentUserHP.ToString();
            m_BossHp.text = m_CurrentBossHP.ToString();
        }

        private void OnChooseButtonClick()
        {
            if (m_Turntabele != null)
            {
                if (m_Turntabele.CheckCurrentSelect())
                {
                    // A bullet slot adds an attack; any other slot starts the battle at once.
                    DoSelect(true);
                }
                else
                {
                    DoSelect(false);
                }
            }
        }

        private void ArrangeBossRookie(int count)
        {
            m_BossFellowList = new List<BossFellow>();
            // The spacing splits the column into count-1 gaps so the last fellow lands on the end
            // y. For example, start 400, end -50 and count 10 give 50 per step, so count must be
            // at least 2.
            float offsetFirst = (m_BossStartFirstPos.localPosition.y - m_BossEndFirstPos.localPosition.y) / (count - 1);
            float offsetSecond = (m_BossStartSecondPos.localPosition.y - m_BossEndSecondPos.localPosition.y) / (count - 1);
            for (int i = 0; i < count; i++)
            {
                // Subtracting along up keeps each fellow at the start anchor's x and z.
                AllocateRookie(false, true, m_BossStartFirstPos.localPosition - Vector3.up * offsetFirst * i);
                AllocateRookie(false, false, m_BossStartSecondPos.localPosition - Vector3.up * offsetSecond * i);
            }

            m_BossRoot.DoIdleProcess();
        }

        private void ArrangeUserRookie(int count)
        {
            m_UserFellowList = new List<UserFellow>();
            float offsetFirst = (m_UserStartFirstPos.localPosition.y - m_UserEndFirstPos.localPosition.y) / (count - 1);
            float offsetSecond = (m_UserStartSecondPos.localPosition.y - m_UserEndSecondPos.localPosition.y) / (count - 1);
            for (int i = 0; i < count; i++)
            {
                AllocateRookie(true, true, m_UserStartFirstPos.localPosition - Vector3.up * offsetFirst * i);
                AllocateRookie(true, false, m_UserStartSecondPos.localPosition - Vector3.up * offsetSecond * i);
            }

            m_UserRoot.DoIdleProcess();
        }

        private void AllocateRookie(bool isUser, bool isFirst, Vector3 pos)
        {
            GameObject rookieObj = GameObject.Instantiate(m_RookiePrefab.gameObject);
            if (rookieObj == null)
            {
                return;
            }
            if (isUser)
            {
                UserFellow userFellow = rookieObj.AddComponent<UserFellow>();
                userFellow.Init();
                userFellow.SetSkin("man_2");
                // Parenting comes before localPosition, so pos is taken in the root's space and
                // the fellows move with the root.
                userFellow.transform.SetParent(m_UserRoot.transform);
                userFellow.transform.localPosition = pos;
                // User fellows get an x scale of -1, which mirrors them toward the boss side.
                userFellow.transform.localScale = m_FlipScale;
                m_UserFellowList.Add(userFellow);
            }
            else
            {
                BossFellow bossFellow = rookieObj.AddComponent<BossFellow>();
                bossFellow.Init();
                bossFellow.SetSkin("man_2");
                bossFellow.transform.SetParent(m_BossRoot.transform);
                bossFellow.transform.localPosition = pos;
                bossFellow.transform.localScale = m_NormalScale;
                m_BossFellowList.Add(bossFellow);
            }
        }

        private void DoTurntableRotate()
        {
            // Re-initialising the wheel needs the boss id from OnPanelOpen.
            if (m_BossID != -1)
            {
                m_Turntabele.Init(m_BossID, this);
            }
        }

        private void DoSelect(bool isBullet)
        {
            if (isBullet)
            {
                m_AtkCount++;
                UpdateAtkCountView();
            }
            else
            {
                //start the round
                StartBattleProcess();
            }
        }

        private void StartBattleProcess()
        {
            HideChooseRoot();
            // The choice phase is over: the wheel timer and the choose button cannot start a
            // second battle.
            m_TimerImage.DOKill();
            m_ChooseButton.interactable = false;
            // The user attacks once per collected bullet, while the boss attacks once per turn.
            m_UserRoot.atkCount = m_AtkCount;
            m_BossRoot.atkCount = 1;
            // The user takes the first turn.
            DoBattleProcess(m_UserRoot, m_BossRoot);
        }

        private void HideChooseRoot()
        {
            m_ChooseRoot.transform.DOLocalMoveY(-1334, 1.5f);
        }

        private void UpdateAtkCountView()
        {
            m_AtkCountText.text = m_AtkCount.ToString();
        }

        private void DoBattleProcess(RootBase attackRoot, RootBase attackedRoot)
        {
            // Both sides are set back to idle at the start of each turn.
            attackRoot.DoIdleProcess();
            attackedRoot.DoIdleProcess();

            // A side with no attacks hands the turn over without moving, so with zero bullets the
            // boss acts first.
            if (attackRoot.atkCount <= 0)
            {
                if (m_CurrentUserHP > 0 && m_CurrentBossHP > 0)
                {
                    DoBattleProcess(attackedRoot, attackRoot);
                }
                return;
            }
            attackRoot.DoMoveToBattleProcess(() =>
            {
                attackRoot.DoAtkProcess(() =>
                {
                    attackRoot.DoMoveToIdleProcess(() =>
                    {
                        // HP is checked after the attacker has moved back; while both sides live,
                        // the roles swap and the method recurses.
                        if (m_CurrentUserHP > 0 && m_CurrentBossHP > 0)
                        {
                            DoBattleProcess(attackedRoot, attackRoot);
                        }
                        else
                        {
                            OnBossBattleOver();
                        }
                    });
                });
            });
        }

        private void OnBossApplyDamage()
        {
            if (m_CurrentUserHP > 0)
            {
                // aliveCount is the number of fellows to leave standing, scaled from remaining HP to
                // 20. E.g. 45 of 100 HP gives 9, so with 20 left, 11 are removed at random.
                int aliveCount = (int)((float)m_CurrentUserHP / TDLevelConfigTable.GetCurrentPlayerHp() * 20);

                int waitClear = m_UserFellowList.Count - aliveCount;

                waitClear = Mathf.Min(waitClear, m_UserFellowList.Count);

                // With HP left but aliveCount rounded down to 0, one fewer removal keeps one
                // fellow standing. For example, 4 of 100 HP with 20 left removes 19.
                if (aliveCount == 0)
                {
                    waitClear -= 1;
                }

                // A negative waitClear skips the loop, and picking from the shrinking list keeps
                // every index valid.
                for (int i = 0; i < waitClear; i++)
                {
                    int index = RandomHelper.Range(0, m_UserFellowList.Count);
                    m_UserFellowList[index].DoDieAnim();
                    m_UserFellowList.RemoveAt(index);
                }
            }
            else
            {
                // At zero HP, every remaining fellow plays its death and the list empties.
                for (int i = 0; i < m_UserFellowList.Count; i++)
                {
                    m_UserFellowList[i].DoDieAnim();
                }
                m_UserFellowList.Clear();
            }
        }

        private void OnUserApplyDamage()
        {
            if (m_CurrentBossHP > 0)
            {
                // This uses the same scaling as OnBossApplyDamage, measured against the boss's
                // config HP.
                int aliveCount = (int)((float)m_CurrentBossHP / m_BossConfig.hp * 20);

                int waitClear = m_BossFellowList.Count - aliveCount;

                waitClear = Mathf.Min(waitClear, m_BossFellowList.Count);

                if (aliveCount == 0)
                {
                    waitClear -= 1;
                }

                for (int i = 0; i < waitClear; i++)
                {
                    int index = RandomHelper.Range(0, m_BossFellowList.Count);
                    m_BossFellowList[index].DoDieAnim();
                    m_BossFellowList.RemoveAt(index);
                }
            }
            else
            {
                for (int i = 0; i < m_BossFellowList.Count; i++)
                {
                    m_BossFellowList[i].DoDieAnim();
                }
                m_BossFellowList.Clear();
            }


        }

        protected override void OnClose()
        {
            // Only the fellows still held in the lists are destroyed here.
            for (int i = 0; i < m_UserFellowList.Count; i++)
            {
                GameObject.Destroy(m_UserFellowList[i].gameObject);
            }

            for (int i = 0; i < m_BossFellowList.Count; i++)
            {
                GameObject.Destroy(m_BossFellowList[i].gameObject);
            }
        }

        private void OnBossBattleOver()
        {
            // Reached after a turn leaves one side at zero HP.
            CloseSelfPanel();
        }
    }

}
