using UnityEngine;

/// <summary>
/// The menu scene's window stack: windows are children of the controller, the newest last.
/// </summary>
public class UIMainController : MonoBehaviour
{
    private static UIMainController instance;

    //提示的父節點
    public GameObject uiRootHelp;

    public static UIMainController GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void Push(UIType type)
    {
        var window = Instantiate(Resources.Load<GameObject>("UI/" + type)).GetComponent<UIBaseWindow>();
        window.transform.SetParent(transform, false);
        window.OnWindowEnter();
    }
}
