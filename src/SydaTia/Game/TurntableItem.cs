/*
 * Shows either the bullet icon or the skull icon of one wheel slot.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game
{
    public class TurntableItem :MonoBehaviour
    {
        [SerializeField]
        private Image m_BulletIcon;

        [SerializeField]
        private Image m_SkullIcon;

        /// <summary>
        /// Turntable calls this whenever the slot's bullet flag is redrawn.
        /// </summary>
        public void UpdateView(bool isBullet)
        {
            if (isBullet)
            {
                m_BulletIcon.gameObject.SetActive(true);
                m_SkullIcon.gameObject.SetActive(false);
            }
            else
            {
                m_BulletIcon.gameObject.SetActive(false);
                m_SkullIcon.gameObject.SetActive(true);
            }
        }
    }
}
