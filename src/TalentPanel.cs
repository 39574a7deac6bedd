/*
 * Hosts the talent screen: it sets the title, closes with an animation from its close button and
 * keeps a diamond balance label current. The label is filled on each open and then refreshed from
 * the diamond-added event. That event is registered on open and unregistered on close, so the
 * handler only runs while the panel is shown.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

public class TalentPanel : AbstractAnimPanel
{
    [SerializeField]
    private Text m_Title;
    [SerializeField]
    private Button m_CloseBtn;
    [SerializeField]
    private Text m_DiamondText;

    protected override void OnUIInit()
    {
        base.OnUIInit();

        Init();
    }

    private void Init()
    {
        m_Title.text = TDLanguageTable.Get("Passive_Title");
        // Added once in Init, which runs from UI init rather than on each open, so clicks never
        // stack listeners.
        m_CloseBtn.onClick.AddListener(() =>
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty));
            HideSelfWithAnim();
        });
    }

    private void RefreshDiamondText()
    {
        int diamondNum = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum();
        m_DiamondText.text = diamondNum.ToString();
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        OpenDependPanel(EngineUI.MaskPanel);

        InitUI();

        TSingleton<EventSystem>.S.Register<EventID>(EventID.OnAddDiamondNum, HandleEvent);
    }

    private void InitUI()
    {
        RefreshDiamondText();
    }

    private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            HideSelfWithAnim();
        }
    }

    protected override void OnPanelHideComplete()
    {
        base.OnPanelHideComplete();

        // The panel is closed only after its hide animation ends.
        CloseSelfPanel();
    }

    protected override void OnClose()
    {
        base.OnClose();

        TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnAddDiamondNum, HandleEvent);
    }

    private void HandleEvent(int eventId, params object[] param)
    {
        if (eventId == (int)EventID.OnAddDiamondNum)
        {
            RefreshDiamondText();
        }
    }
}
