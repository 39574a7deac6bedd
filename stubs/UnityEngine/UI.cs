// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: the UI components
// keep their values; the console player and the tests press them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public float preferredWidth
        {
            get { return sprite == null ? 0 : sprite.rect.width; }
        }

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;

        /// <summary>
        /// Half the font size for each character.
        /// </summary>
        public float preferredWidth
        {
            get { return (text ?? string.Empty).Length * fontSize * 0.5f; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    [RequireComponent(typeof(Image))]
    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field here, with no clamping to a range and no onValueChanged, unlike Unity's
        /// Slider value, which does both.
        /// </summary>
        public float value;
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
