/*
 * Drives a sliding daily mission panel. CheckDailyTask snaps the panel to its closed X, binds the
 * claim buttons once, and redraws every row from the config records and DataManager progress,
 * returning whether any reward can be claimed. Open and Close tween the anchored X between 230 and
 * -230, and both depend on CheckDailyTask having cached the RectTransform. A claim pays the record
 * reward, doubled when the saved double flag is set, and then redraws. DoubleReward and
 * RefreshTask play a rewarded video; when it finishes without error they set a saved flag, save
 * and redraw.
 */
using DG.Tweening;
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskPanel : MonoBehaviour
{
    public DailyTaskItem[] dailyTaskList;

    public Button BTN_DAILY_TASK_X2;
    public Button BTN_DAILY_TASK_REFRESH;

    public bool IsOpen = false;

    /// <summary>
    /// _rec stays null until CheckDailyTask runs, so Open and Close must not be called before it.
    /// </summary>
    private RectTransform _rec;
    private bool _initialized = false;
    /// <summary>
    /// The panel rests at y -255 and moves only along X, to 230 when closed and -230 when open,
    /// over 0.3 seconds.
    /// </summary>
    private float _posY = -255f;
    private float _closeX = 230f;
    private float _openX = -230f;
    private float _onActionDuration = 0.3f;

    public bool CheckDailyTask()
    {
        _rec = GetComponent<RectTransform>();
        // Each check resets the panel to the closed X without a tween and leaves IsOpen unchanged.
        _rec.anchoredPosition = new Vector2(_closeX, _posY);
        // Descriptions and listeners are bound on the first call only; later calls just redraw.
        if (!_initialized)
        {
            InitialDailyTaskUI();
            _initialized = true;
        }

        return UpdateDailyTaskUI();
    }

    public void Open()
    {
        _rec.DOAnchorPosX(_openX, _onActionDuration);
        IsOpen = true;
    }

    /// <summary>
    /// Row i is bound to config record i, so the records list needs at least as many entries as
    /// dailyTaskList or the lookup throws.
    /// </summary>
    private void InitialDailyTaskUI()
    {
        int size = dailyTaskList.Length;
        for (int index = 0; index < size; index++)
        {
            // A per-iteration copy is captured because the for loop variable is shared, and each
            // closure must keep its own index.
            int recordIndex = index;
            var record = ConfigDataManager.configDailyMission.records[recordIndex];
            dailyTaskList[index].LBL_TASK_DESCRIPTION.text = record.desciption;
            // Clearing first keeps one claim handler per button.
            dailyTaskList[index].BTN_CLAIM.onClick.RemoveAllListeners();
            dailyTaskList[index].BTN_CLAIM.onClick.AddListener(() => OnClickButtonClaim(recordIndex));
        }
    }

    /// <summary>
    /// Progress is re-read from DataManager rather than trusted from the button state. A task that
    /// is already claimed or unfinished returns early without a redraw.
    /// </summary>
    private void OnClickButtonClaim(int index)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        var record = ConfigDataManager.configDailyMission.records[index];
        var taskData = SingletonMono<DataManager>.I.GetDailyMission(record.id);

        if (taskData.isClaimed)
        {
            return;
        }
        else
        {
            // Example: target 10, number 12 and reward 50 with the double flag set adds 100 of the
            // record's currency. A reward type that is neither ZENIE nor DIAMOND pays nothing, but
            // the task is still marked claimed.
            if (taskData.number >= record.target)
            {// you can claim this reward
                bool isDoubleReward = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;

                if (record.reward_type == CurrencyType.ZENIE)
                {
                    SingletonMono<DataManager>.I.AddZeni(record.reward * (isDoubleReward ? 2 : 1));
                }
                else if (record.reward_type == CurrencyType.DIAMOND)
                {
                    SingletonMono<DataManager>.I.AddDiamond(record.reward * (isDoubleReward ? 2 : 1));
                }

                // The claimed state is written after the currency is added, and an
                // UpdateDailyMission call follows every successful claim.
                SingletonMono<DataManager>.I.ClaimedDailyMission(record.id);
                SingletonMono<DataManager>.I.UpdateDailyMission(5, 1);
            }
            else
            {
                return;
            }
        }

        // Reached only after a successful claim; the redraw disables that button and shows
        // CLAIMED.
        UpdateDailyTaskUI();
    }

    /// <summary>
    /// Update UI and return true if have any task to claim.
    /// </summary>
    private bool UpdateDailyTaskUI()
    {
        bool haveTaskToClaim = false;

        bool isDoubleReward = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;
        bool isRefreshReward = SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward;

        // Counts claimed rows; the refresh button needs this count to equal the row count.
        int claimedOrRefreshedTask = 0;
        int size = dailyTaskList.Length;
        for (int i = 0; i < size; i++)
        {
            var record = ConfigDataManager.configDailyMission.records[i];
            var taskData = SingletonMono<DataManager>.I.GetDailyMission(record.id);

            dailyTaskList[i].OBJ_ZENIE.SetActive(record.reward_type == CurrencyType.ZENIE);
            dailyTaskList[i].OBJ_DIAMOND.SetActive(record.reward_type == CurrencyType.DIAMOND);

            // The label already includes doubling, matching what a claim pays, e.g. reward 50
            // shows x100 when the double flag is set.
            dailyTaskList[i].LBL_REWARD.text = string.Format("x{0}", record.reward * (isDoubleReward ? 2 : 1));

            if (taskData.isClaimed)
            {
                // Claimed rows show full progress whatever the stored number is.
                dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("PROGRESS: {0}/{1}", record.target, record.target);
                dailyTaskList[i].LBL_CLAIM.text = "CLAIMED";
                dailyTaskList[i].BTN_CLAIM.interactable = false;
                claimedOrRefreshedTask++;
            }
            else
            {
                // A number at or above target is capped in the label and enables the claim, e.g.
                // 12 of 10 shows 10/10.
                if (taskData.number >= record.target)
                {
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("PROGRESS: {0}/{1}", record.target, record.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = true;
                    haveTaskToClaim = true;
                }
                else
                {
                    // Unfinished rows show the raw count, e.g. 3/10, with the button disabled.
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("PROGRESS: {0}/{1}", taskData.number, record.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = false;
                }

                dailyTaskList[i].LBL_CLAIM.text = "CLAIM";
            }
        }

        // Once the double flag is set, the button is disabled and greyed with the shared grayscale
        // material; a null material restores the default look.
        BTN_DAILY_TASK_X2.interactable = !isDoubleReward;
        BTN_DAILY_TASK_X2.image.material = BTN_DAILY_TASK_X2.interactable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;

        // Refresh is offered only when every row is claimed and the refresh flag is unset, e.g. 3
        // rows with 3 claimed enables it, while 2 claimed keeps it grey.
        BTN_DAILY_TASK_REFRESH.interactable = !isRefreshReward && claimedOrRefreshedTask == size;
        BTN_DAILY_TASK_REFRESH.image.material = BTN_DAILY_TASK_REFRESH.interactable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;

        return haveTaskToClaim;
    }

    public void Close()
    {
        // Like Open, this tween needs _rec from CheckDailyTask.
        _rec.DOAnchorPosX(_closeX, _onActionDuration);
        IsOpen = false;
    }

    public void DoubleReward()
    {
        // Once the saved ad view count reaches 20, no video is offered and the unavailable message
        // is shown instead.
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
        {
            var dialogParams = new MessageDialogParams();
            dialogParams.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
        }
        else
        {
            // The callback can run after this method returns. Only a finish with no error sets the
            // double flag, counts the view and saves before redrawing.
            bool showResult = SingletonMono<AdsManager>.I.ShowVideo(endStatus =>
            {
                if (endStatus == AdsManager.AdsVideoEndError.None)
                {
                    Singleton<GameDataManager>.I.WatchAds("DOUBLE_DAILY_REWARD");
                    SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward = true;
                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    SingletonMono<DataManager>.I.SaveGameData();
                    UpdateDailyTaskUI();
                }
            });

            // A false return from ShowVideo shows the same unavailable message.
            if (showResult == false)
            {
                var dialogParams = new MessageDialogParams();
                dialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
            }
        }
    }

    /// <summary>
    /// Uses the same ad gating as DoubleReward. A completed video sets the refresh flag and calls
    /// ResetDailyTask(false) before saving, so the redraw then greys the refresh button because the
    /// flag is set.
    /// </summary>
    public void RefreshTask()
    {
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
        {
            var dialogParams = new MessageDialogParams();
            dialogParams.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
        }
        else
        {
            bool showResult = SingletonMono<AdsManager>.I.ShowVideo(endStatus =>
            {
                if (endStatus == AdsManager.AdsVideoEndError.None)
                {
                    Singleton<GameDataManager>.I.WatchAds("REFRESH_DAILY_REWARD");
                    SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward = true;
                    SingletonMono<DataManager>.I.ResetDailyTask(false);
                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    SingletonMono<DataManager>.I.SaveGameData();
                    UpdateDailyTaskUI();
                }
            });

            if (showResult == false)
            {
                var dialogParams = new MessageDialogParams();
                dialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
            }
        }
    }
}
