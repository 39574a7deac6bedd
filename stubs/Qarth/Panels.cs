// Stand-in for the Qarth framework's panels, written from the game's calls: AbstractPanel,
// AbstractAnimPanel, UIMgr (a table from panel id to panel class that the game fills at start) and
// the framework's own blank MaskPanel.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Qarth
{
    public enum EngineUI
    {
        MaskPanel,
    }

    public class AbstractPanel : MonoBehaviour
    {
        protected internal int m_SortingOrder;
        internal object m_PanelId;
        private List<AbstractPanel> m_DependPanels = new List<AbstractPanel>();
        private List<KeyValuePair<int, OnEvent>> m_Events = new List<KeyValuePair<int, OnEvent>>();

        public object panelId
        {
            get { return m_PanelId; }
        }

        public int maxSortingOrder
        {
            get { return m_SortingOrder + 9; }
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnClose()
        {
        }

        internal void Open(object[] args, bool first)
        {
            if (first)
            {
                OnUIInit();
            }
            OnPanelOpen(args);
            OnOpened();
        }

        internal virtual void OnOpened()
        {
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>
        /// Opens that panel under this one; it closes with this one.
        /// </summary>
        protected void OpenDependPanel<T>(T uiId) where T : IConvertible
        {
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenPanel(uiId);
            if (panel != null && panel != this)
            {
                m_DependPanels.Add(panel);
            }
            TMonoSingleton<UIMgr>.S.MoveToTop(this);
        }

        /// <summary>
        /// The handler is removed when the panel closes.
        /// </summary>
        protected void RegisterEvent<T>(T key, OnEvent fun) where T : IConvertible
        {
            TSingleton<EventSystem>.S.Register(key, fun);
            m_Events.Add(new KeyValuePair<int, OnEvent>(key.ToInt32(null), fun));
        }

        protected void SendEvent<T>(T key, params object[] param) where T : IConvertible
        {
            TSingleton<EventSystem>.S.Send(key, param);
        }

        internal void DoClose()
        {
            OnClose();
            m_Events.ForEach(e => TSingleton<EventSystem>.S.UnRegister(e.Key, e.Value));
            m_DependPanels.ForEach(TMonoSingleton<UIMgr>.S.ClosePanel);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A panel that scales in when it opens and out when it hides itself.
    /// </summary>
    public class AbstractAnimPanel : AbstractPanel
    {
        private bool m_Hiding;

        internal override void OnOpened()
        {
            transform.localScale = Vector3.one * 0.5f;
            transform.DOScale(1, 0.2f).OnComplete(OnPanelShowComplete);
        }

        protected virtual void OnPanelShowComplete()
        {
        }

        public void HideSelfWithAnim()
        {
            if (m_Hiding)
            {
                return;
            }
            m_Hiding = true;
            OnPanelHideBegin();
            transform.DOKill();
            transform.DOScale(0, 0.2f).OnComplete(OnPanelHideComplete);
        }

        protected virtual void OnPanelHideBegin()
        {
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }

    public class MaskPanel : AbstractPanel
    {
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private Dictionary<object, Type> m_PanelTypes = new Dictionary<object, Type> { { EngineUI.MaskPanel, typeof(MaskPanel) } };
        private List<AbstractPanel> m_OpenPanels = new List<AbstractPanel>();

        public void RegisterPanel<T>(T uiId, Type panelType) where T : IConvertible
        {
            m_PanelTypes[uiId] = panelType;
        }

        /// <summary>
        /// Opens the panel on top, or brings it there and opens it again if it is open already.
        /// </summary>
        public AbstractPanel OpenPanel<T>(T uiId, params object[] args) where T : IConvertible
        {
            AbstractPanel panel = FindPanel(uiId);
            bool first = panel == null;
            if (first)
            {
                if (!m_PanelTypes.TryGetValue(uiId, out Type type))
                {
                    Log.e("UIMgr: no panel is registered for " + uiId);
                    return null;
                }
                GameObject go = new GameObject(uiId.ToString());
                go.transform.SetParent(transform, false);
                panel = (AbstractPanel)go.AddComponent(type);
                panel.m_PanelId = uiId;
            }
            MoveToTop(panel);
            panel.Open(args ?? new object[0], first);
            return panel;
        }

        public AbstractPanel OpenTopPanel<T>(T uiId, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            AbstractPanel panel = OpenPanel(uiId, args);
            if (panel != null && listener != null)
            {
                listener(panel);
            }
            return panel;
        }

        public AbstractPanel FindPanel<T>(T uiId) where T : IConvertible
        {
            return m_OpenPanels.Find(panel => panel.m_PanelId.Equals(uiId));
        }

        /// <summary>
        /// The open panels, the top one first.
        /// </summary>
        public List<AbstractPanel> openPanels
        {
            get
            {
                List<AbstractPanel> panels = new List<AbstractPanel>(m_OpenPanels);
                panels.Reverse();
                return panels;
            }
        }

        public void ClosePanel(AbstractPanel panel)
        {
            if (m_OpenPanels.Remove(panel))
            {
                panel.DoClose();
            }
        }

        internal void MoveToTop(AbstractPanel panel)
        {
            m_OpenPanels.Remove(panel);
            m_OpenPanels.Add(panel);
            for (int i = 0; i < m_OpenPanels.Count; i++)
            {
                m_OpenPanels[i].m_SortingOrder = (i + 1) * 10;
            }
        }
    }
}
