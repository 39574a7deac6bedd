/*
 * Shows the current mission with its goal, progress and diamond reward, and lets the player claim
 * it once progress reaches 100%. Claiming marks the mission done, flies diamonds to the balance
 * label, loads the next mission and animates the change. When all missions are complete, the task
 * body is hidden and a completion message is shown instead. All setup happens once in OnUIInit,
 * and the diamond label is refreshed every frame from the player data.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using DG.Tweening;

public class TaskPanel : AbstractAnimPanel
{
    [SerializeField]
    private Text m_TitleText;

    [SerializeField]
    private Text m_TaskDescribeText;

    [SerializeField]
    private Button m_ConfirmBtn;

    [SerializeField]
    private Button m_CloseBtn;

    [SerializeField]
    private Image m_ProgressImg;

    [SerializeField]
    private Text m_ProgressText;

    [SerializeField]
    private Text m_RewardText;

    [SerializeField]
    private Text m_AllCompleteText;

    [SerializeField]
    private GameObject m_TaskBody;

    [SerializeField]
    private Text m_DiamondText;

    [SerializeField]
    private GameObject m_TaskCopy;

    private TDMissionConfigTable.MissionItem m_MissionItem;
    private PlayerInfoData m_PlayerData;

    protected override void OnUIInit()
    {
        base.OnUIInit();

        m_PlayerData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
        m_CloseBtn.onClick.AddListener(() =>
        {
            HideSelfWithAnim();
        });

        UpdateData();
        // When everything is already complete, the claim listener is never added.
        if (CheckLastMission())
        {
            return; 
        }
        UpdateUI();

        m_ConfirmBtn.onClick.AddListener(() =>
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
            TSingleton<GameDataMgr>.S.GetMissionData().OnMissionDone(m_MissionItem.id);

            // Copied to a local so the delayed callback adds the reward of the claimed mission,
            // not the reward of the next mission that UpdateData loads.
            int reward = m_MissionItem.reward;
            TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("DiamondEffect", transform.position, m_DiamondText.transform.position, () => { TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(reward); });
            
            UpdateData();
            if (CheckLastMission())
            {
                return;
            }
            // The clone is made before UpdateUI, so it keeps whatever m_TaskCopy showed before the
            // refresh. It slides 1000 units down over 0.5 s and is then destroyed, while the
            // original is refreshed and scaled up from zero.
            GameObject copyTarget = Instantiate(m_TaskCopy, transform);
            copyTarget.transform.DOLocalMoveY(transform.localPosition.y - 1000f, 0.5f).OnComplete(() =>
            {
                Destroy(copyTarget);
            });
            UpdateUI();
            m_TaskCopy.transform.localScale = Vector3.zero;
            m_TaskCopy.transform.DOScale(Vector3.one, 0.5f);
        });
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
    }

    private void UpdateData()
    {
        m_MissionItem = TSingleton<MissionMgr>.S.GetCurMissionItem();
    }

    private void UpdateUI()
    {
        m_TitleText.text = TDLanguageTable.Get(m_MissionItem.title);
        string describeStr = string.Format(TDLanguageTable.Get(m_MissionItem.description), m_MissionItem.GetGoal());
        if (m_MissionItem.type == MissionType.AreaLv || m_MissionItem.type == MissionType.MaxLvAreaCount)
        {
            // For area-level missions the maximum block level is appended to the text.
            describeStr += Define.BLOCK_UPGRADE_LEVEL_MAX;
        }
        m_TaskDescribeText.text = describeStr;
        m_RewardText.text = m_MissionItem.reward.ToString();
        UpdateProgress();
    }

    private void UpdateProgress()
    {
        m_ProgressImg.fillAmount = m_MissionItem.percent;
        // F1 keeps one decimal, so a percent of 0.456 shows as 45.6%.
        m_ProgressText.text = (m_MissionItem.percent * 100f).ToString("F1") + "%";
        // The claim button is interactable only at full progress.
        if (m_MissionItem.percent >= 1f)
        {
            m_ConfirmBtn.interactable = true;
        }
        else
        {
            m_ConfirmBtn.interactable = false;
        }
    }

    private bool CheckLastMission()
    {
        if (TSingleton<GameDataMgr>.S.GetMissionData().allComplete)
        {
            m_TaskBody.SetActive(false);
            m_AllCompleteText.text = "ALL MISSIONS COMPLETED,CONGRATULATE !";
            return true;
        }
        return false;
    }
    protected override void OnPanelShowComplete()
    {
        base.OnPanelShowComplete();
    }

    protected override void OnPanelHideComplete()
    {
        base.OnPanelHideComplete();

        CloseSelfPanel();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void Update()
    {
        m_DiamondText.text = m_PlayerData.diamondCount.ToString();
    }
}
