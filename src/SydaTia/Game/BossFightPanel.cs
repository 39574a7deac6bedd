/*
 * Runs a timed tap-to-attack boss fight. OnPanelOpen takes the boss id, registers as a touch
 * observer and for the over-panel events, loads HP and attack from TDBossConfigTable, starts the
 * countdown tween and loads the boss images. Each touch start calls OnPlayerAttack, which lowers
 * HP, updates the bar, spawns a bullet image and opens a short window that Update uses to switch
 * the gun between its attack and idle loops. Either HP reaching zero or the timer running out
 * opens BossFightOverPanel with a win or loss flag. That panel's closed event closes this one, and
 * its restart event reruns the countdown.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;
using SydaTia.Game;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;

namespace SydaTia.Game
{
    public class BossFightPanel : AbstractPanel, IInputObserver
    {
        public enum GunState
        {
            Idle,
            Attacking,
        }

        [SerializeField]
        private RectTransform m_CenterPos;

        [SerializeField]
        private Image m_TimerImage;
        [SerializeField]
        private Image m_HpImage;
        [SerializeField]
        private Image m_BossIconImage;
        [SerializeField]
        private Image m_BossImage;

        [SerializeField]
        private Text m_BossHPValue;

        [SerializeField]
        protected Spine.Unity.SkeletonGraphic m_GunSkeletonGraphic;

        private bool m_IsBossDead;

        private int m_BossId;
        private int m_BossHp;
        private int m_BossTotalHp;
        private int m_PlayerAtk;

        private bool m_IsFightEnabled = true;

        private List<GameObject> m_BulletList = new List<GameObject>();

        private float m_PlayAttackAnimTime = 0f;
        /// <summary>
        /// Length in seconds of the attack-animation window that each tap refreshes.
        /// </summary>
        private float m_PlayAttackAnimDeltaTime = 0.2f;

        protected Spine.AnimationState m_GunAnimationState = null;

        private GunState m_GunState;

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        private void Update()
        {
            // Each tap resets the window to 0.2, so steady tapping keeps the attack loop playing.
            // The animation is switched only on a state change, not every frame.
            if (m_PlayAttackAnimTime > 0)
            {
                m_PlayAttackAnimTime -= Time.deltaTime;
                if (m_GunState == GunState.Idle)
                {
                    m_GunState = GunState.Attacking;
                    PlayAnim("attack",true);
                }
            }
            else
            {
                if (m_GunState == GunState.Attacking)
                {
                    m_GunState = GunState.Idle;
                    PlayAnim("idle",true);
                }
            }
        }

        protected void PlayAnim(string name, bool loop)
        {
            m_GunAnimationState.SetAnimation(0,name,loop);
        }

        private void OnBossFightOverPanelClosed(int key, params object[] param)
        {
            CloseSelfPanel();
        }

        private void OnFightBossRestarted(int key, params object[] param)
        {
            Restart();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // With no arguments the panel returns before registering anything, so it neither
            // listens for input nor starts a fight.
            if (args == null || args.Length == 0)
            {
                return;
            }

            m_BossId = (int)args[0];

            InputMgr.S.AddTouchObserver(this);

            RegisterEvent<EventID>(EventID.OnBossFightOverPanelClosed, OnBossFightOverPanelClosed);
            RegisterEvent<EventID>(EventID.OnFightBossRestart, OnFightBossRestarted);

            RefreshValues();
            StartCountDown();

            LoadBossImage();

            SendEvent(EventID.OnFightBossStart);
        }

        private void LoadBossImage()
        {
            string bossIconFightRes = "BossFightIcon" + m_BossId;

            // The fight image and the icon both show the same resource.
            ResetImageRes(m_BossImage, bossIconFightRes);
            ResetImageRes(m_BossIconImage, bossIconFightRes);
        }

        protected void ResetImageRes(Image image, string newRes)
        {
            var spriteLoader = ResLoader.Allocate("ImageLoader");
            var obj = spriteLoader.LoadSync(newRes);

            var texture = obj as Texture2D;

            // The sprite covers the whole loaded texture with a centred pivot.
            Sprite sprite = Sprite.Create(texture,
                new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }

        protected override void OnClose()
        {
            base.OnClose();
            InputMgr.S.RemoveTouchObserver(this);

            // Bullets are destroyed back to front so that RemoveAt never shifts an index that is
            // still to be visited.
            for (int i = m_BulletList.Count - 1; i >= 0; i--)
            {
                Destroy(m_BulletList[i].gameObject);
                m_BulletList.RemoveAt(i);
            }

            SendEvent(EventID.OnFightBossEnd);
        }

        private void RefreshValues()
        {
            m_IsFightEnabled = true;
            m_IsBossDead = false;

            m_BossHp = TDBossConfigTable.GetBossHP(m_BossId);
            m_BossTotalHp = m_BossHp;
            m_PlayerAtk = TDBossConfigTable.GetATKPower(m_BossId);

            m_GunAnimationState = m_GunSkeletonGraphic.AnimationState;
            m_GunState = GunState.Idle;
            m_PlayAttackAnimTime = 0;


            RefreshHpValue();
            m_HpImage.fillAmount = 1f;
            // The timer bar starts full and is drained by the countdown tween.
            m_TimerImage.fillAmount = 1f;

            m_BulletList.Clear();
            Log.i("Boss hp is: " + m_BossHp + " player attack is: " + m_PlayerAtk);
        }

        private void RefreshHpValue()
        {
            m_BossHPValue.text = m_BossHp + "/" + m_BossTotalHp;
        }

        private void StartCountDown()
        {
            int countDown = TDBossConfigTable.GetATKTime(m_BossId);
            // Any running tween is killed first so that an earlier countdown cannot still reach
            // OnTimeOver.
            m_TimerImage.DOKill();
            // Fill runs from its current value to 0 over GetATKTime seconds.
            m_TimerImage.DOFillAmount(0, countDown).OnComplete(() => OnTimeOver());
        }

        private void Restart()
        {
            // Boss HP and existing bullets carry over from the lost attempt. Only the fight flags,
            // gun state and timer are reset.
            m_IsFightEnabled = true;
            m_IsBossDead = false;

            m_GunState = GunState.Idle;
            m_PlayAttackAnimTime = 0;

            m_TimerImage.fillAmount = 1f;
            StartCountDown();
        }
        private void OnTimeOver()
        {
            // This guard also covers a kill landing at the same moment the timer ends.
            if (!m_IsBossDead)
            {
                m_IsFightEnabled = false;
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BossFightOverPanel, null, false, m_BossId);
            }
        }

        private void OnPlayerAttack()
        {
            if (!m_IsFightEnabled)
            {
                return;
            }


            if (m_IsBossDead)
            {
                return;
            }

            m_PlayAttackAnimTime = m_PlayAttackAnimDeltaTime;

            // For example, with 100 HP and 30 attack, taps leave 70, 40 and 10. The fourth tap
            // clamps to 0 and ends the fight, so the bar goes 0.7, 0.4, 0.1, 0.
            m_BossHp -= m_PlayerAtk;
            if (m_BossHp <= 0)
            {
                m_BossHp = 0;
                // The killing tap still updates the bar and spawns a bullet after the over panel
                // is opened.
                OnBossDead();
            }

            m_HpImage.fillAmount = (float)m_BossHp / m_BossTotalHp;

            RefreshHpValue();
            Vector3 pos = GetBulletPos();
            SpawnBullet(pos);
        }

        private void OnBossDead()
        {
            m_IsFightEnabled = false;
            m_IsBossDead = true;

            // Killing the countdown stops OnTimeOver from opening a second, losing result panel.
            m_TimerImage.DOKill();

            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BossFightOverPanel, null, true, m_BossId);
        }

        private Vector3 GetBulletPos()
        {
            Vector3 centerPos = m_CenterPos.anchoredPosition3D;
            float xRan = Random.Range(-1f, 1f);
            float yRan = Random.Range(-1f, 1f);
            Vector2 ranDir = new Vector2(xRan, yRan);
            // Each axis is offset independently by up to 200 units, so bullets land in a square
            // around the centre. For example, a direction of (0.5, -1) gives an offset of (100,
            // -200).
            Vector2 ranOffset = ranDir * 200f;

            return centerPos + new Vector3(ranOffset.x, ranOffset.y, 0);
        }

        private void SpawnBullet(Vector3 pos)
        {
            // Random.Range with integers returns 0 or 1, so each bullet image is equally likely.
            int ranNumber = Random.Range(0, 2);
            string bulletName = ranNumber == 0 ? "BulletImage1" : "BulletImage2";
            var loader = ResLoader.Allocate(bulletName);
            var obj = loader.LoadSync(bulletName);
            if (obj == null)
            {
                loader.Recycle2Cache();
                return;
            }
            GameObject bulletObj = Instantiate(obj) as GameObject;

            // Assigning transform.parent keeps the world transform, so scale and rotation are then
            // reset to match the panel's local space.
            bulletObj.transform.parent = transform;
            RectTransform bulletTf = bulletObj.GetComponent<RectTransform>();
            bulletTf.localScale = Vector3.one;
            bulletTf.localEulerAngles = Vector3.zero;

            bulletTf.anchoredPosition3D = pos;

            // Tracked so that OnClose can destroy every bullet.
            m_BulletList.Add(bulletObj);

            loader.Recycle2Cache();
        }

        #region InputController

        public void On_TouchStart(Gesture gesture)
        {
            OnPlayerAttack();
        }

        public void On_TouchDown(Gesture gesture)
        {
        }

        public void On_TouchUp(Gesture gesture)
        {
        }

        public void On_Swipe(Gesture gesture)
        {
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
        }

        public void On_LongTap(Gesture gesture)
        {
        }

        #endregion
    }
}
