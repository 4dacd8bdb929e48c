/*
 * Short-lived message popup. On enable it moves itself under the UI controller's help root and
 * resets its transform. ShowTips sets the text and destroys the popup after the given delay, 2 s
 * by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{
    Text stringContent;

    void Awake()
    {
        stringContent = GameUtility.FindDeepChild<Text>(gameObject, "Text_Content");
    }

    private void OnEnable()
    {
        if (UIMainController.GetInstance())
        {
            transform.SetParent(UIMainController.GetInstance().uiRootHelp.transform);
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.rotation = Quaternion.identity;
        }
    }

    public void ShowTips(string content,float waittingTime=2)
    {
        stringContent.text = content;
        GameUtility.GetInstance().DelayTime(waittingTime, () =>
        {
            Destroy(gameObject);
        });

    }

    void Update()
    {

    }
}
