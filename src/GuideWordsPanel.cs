/*
 * Panel that shows a localized guide text and, on every open, slides its body to local x -144 over
 * 0.3 seconds.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

public class GuideWordsPanel : AbstractPanel
{
    [Header("MyFields")]
    [SerializeField]
    private Text m_DisText;
    [SerializeField]
    private Transform m_Body;
    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        if (args != null)
        {
            // args[0] must be the string "true" or "false" for bool.Parse, and args[1] a language
            // key.
            m_DisText.text = TDLanguageTable.Get((string)args[1]);
            if (bool.Parse((string)args[0]))
            {
                OpenDependPanel(EngineUI.MaskPanel);
            }
        }
        m_Body.DOLocalMoveX(-144, 0.3f);
    }
}
