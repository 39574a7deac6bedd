/*
 * Base view that stores the id it shows; subclasses extend SetItem.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class ItemView : MonoBehaviour
    {
        protected int m_Id;

        public virtual void SetItem(int id)
        {
            m_Id = id;
        }
    }
}
