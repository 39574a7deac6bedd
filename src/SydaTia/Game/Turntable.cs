/*
 * Spins an eight-slot wheel where each slot shows a bullet or a skull. Init starts an endless
 * linear spin and scatters bullets into random slots. CheckCurrentSelect maps the current angle to
 * a slot, consumes a bullet found there and refills the wheel once every bullet is taken, and
 * StopRotate ends the spin and hides the wheel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game
{
    public class Turntable : MonoBehaviour
    {
        [SerializeField]
        private Image m_TurntableImage;

        [SerializeField]
        [Tooltip("逆时针顺序进行排列")]
        private List<TurntableItem> m_ItemList;

        private BossBattlePanel m_ParentPanel;

        private TDBossConfigTable.WheelData m_WheelData;

        private int m_InitBulletCount;

        private int m_InitSkullCount;

        /// <summary>
        /// true marks a bullet, and the indices match m_ItemList.
        /// </summary>
        [SerializeField]
        private bool[] m_ItemTableList = new bool[8];

        public void Init(int bossid, BossBattlePanel panel)
        {
            m_WheelData = TDBossConfigTable.GetWheelData(bossid);
            // One turn takes 360/roateSpeed seconds, so 90 gives 4 seconds; adding 360 with -1
            // loops spins forever.
            transform.DOLocalRotate(Vector3.forward * 360, 360 / m_WheelData.roateSpeed, RotateMode.LocalAxisAdd)
              .SetEase(Ease.Linear).SetLoops(-1);
            ArrangeItem();
        }

        public bool CheckCurrentSelect()
        {
            int angle = (int)transform.eulerAngles.z;
            // Each sector covers 45 degrees. Sectors 0-3 map to slots 3-0 and sectors 4-7 to slots
            // 7-4, so 100 degrees is sector 2 (slot 1) and 200 degrees is sector 4 (slot 7).
            int slotIndex = angle / 45 % 8;
            if (slotIndex >= 4)
            {
                slotIndex = 11 - slotIndex;
            }
            else
            {
                slotIndex = 3 - slotIndex;
            }
            if (m_ItemTableList[slotIndex])
            {
                m_ItemTableList[slotIndex] = false;
                m_ItemList[slotIndex].UpdateView(false);

                if (CheckAllFinish())
                {
                    // A wheel with no bullets left gets a new set at once.
                    ArrangeItem();
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        public void StopRotate()
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }

        private bool CheckAllFinish()
        {
            for (int i = 0; i < m_ItemTableList.Length; i++)
            {
                if (m_ItemTableList[i])
                {
                    return false;
                }
            }

            return true;
        }

        private void ArrangeItem()
        {
            if (m_WheelData == null)
            {
                return;
            }
            for (int i = 0; i < m_WheelData.wheelItemList.Count; i++)
            {
                // For each type, the last matching entry wins.
                if (m_WheelData.wheelItemList[i].Key == TDBossConfigTable.WheelItemType.Bullet)
                {
                    m_InitBulletCount = m_WheelData.wheelItemList[i].Value;
                }

                if (m_WheelData.wheelItemList[i].Key == TDBossConfigTable.WheelItemType.Skull)
                {
                    m_InitSkullCount = m_WheelData.wheelItemList[i].Value;
                }
            }
            
            //安排子弹
            int[] sequenceResult = GetRandomSequence(8, m_InitBulletCount);
            for (int i = 0; i < sequenceResult.Length; i++)
            {
                m_ItemTableList[sequenceResult[i]] = true;
            }

            for (int i = m_ItemList.Count - 1; i >= 0; i--)
            {
                m_ItemList[i].UpdateView(m_ItemTableList[i]);
            }
        }

        private int[] GetRandomSequence(int total, int n)
        {
            int[] sequence = new int[total];
            int[] randomArr = new int[n];
            for (int i = 0; i < total; i++)
            {
                sequence[i] = i;
            }
            int num = total - 1;
            // Partial shuffle: each pick copies the last unpicked value into the chosen index and
            // shrinks the range, so the n results are distinct. n must not exceed total.
            for (int i = 0; i < n; i++)
            {
                int index = UnityEngine.Random.Range(0, num + 1);
                randomArr[i] = sequence[index];
                sequence[index] = sequence[num];
                num--;
            }
            return randomArr;
        }
    }
}
