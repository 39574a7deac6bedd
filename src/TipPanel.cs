/*
 * Shows a tip for a block. The block id passed on open picks the description text and the cargo
 * image, the panel's particles are given its sorting order, and closing sends the block id in an
 * event.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : AbstractPanel
{
    [SerializeField]
    private Image m_TipImg;

    [SerializeField]
    private Text m_DescribeText;

    [SerializeField]
    private Transform m_ParticalObj;

    private int blockId;
    protected override void OnUIInit()
    {
        base.OnUIInit();
        OpenDependPanel(EngineUI.MaskPanel);
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        // Without an id argument, the text and image are left as they were and blockId keeps its
        // last value.
        if (args.Length > 0 && args[0]!=null)
        {
            blockId = (int)args[0];
            m_DescribeText.text = TDLanguageTable.Get(blockId.ToString());
            string imgName = SydaTia.Game.TDBlockConfigTable.GetData(blockId).cargoImage;
            m_TipImg.sprite = TSingleton<SydaTia.Game.SpriteLoader>.S.GetSpriteByName(imgName);
            m_TipImg.SetNativeSize();
            // SetNativeSize sizes the image to its sprite, and the current local scale is then
            // doubled.
            m_TipImg.transform.localScale *= 2;
        }
        Show();
    }
    private void Show()
    {
        ParticleSystem[] allParticles = m_ParticalObj.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < allParticles.Length; i++)
        {
            // Giving each particle renderer the panel's sorting order draws the particles in the
            // same layer as the panel.
            allParticles[i].GetComponent<Renderer>().sortingOrder = m_SortingOrder;
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        TSingleton<EventSystem>.S.Send(SydaTia.Game.EventID.OnCargoPanelClose, blockId);
    }

}
