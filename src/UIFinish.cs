using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The finish panel: the result, the time played, the reward and the button that asks for the
/// double reward.
/// </summary>
public class UIFinish : MonoBehaviour
{
    public static UIFinish instance;

    public bool isDoubleReward;
    //試用武器已領取
    public bool isHasReward;

    Text _resultText;
    Text _timeText;
    Text _rewardText;

    void Awake()
    {
        instance = this;
        _resultText = GameUtility.FindDeepChild<Text>(gameObject, "Text_Result");
        _timeText = GameUtility.FindDeepChild<Text>(gameObject, "Text_Time");
        _rewardText = GameUtility.FindDeepChild<Text>(gameObject, "Text_Reward");
        EventTriggerListener.OnClickAddListener(GameUtility.FindDeepChild<Button>(gameObject, "Button_Double"), () =>
        {
            LeanTween.dispatchEvent((int)EventType.END_DOUBLE);
        });
    }

    public void SetGameEndValue(bool success, int seconds)
    {
        _resultText.text = success ? "Success" : "Failed";
        _timeText.text = GameUtility.SecondToMinute(seconds);
    }

    public void SetReward(int reward)
    {
        _rewardText.text = reward.ToString();
    }
}
