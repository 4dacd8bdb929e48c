using UnityEngine;

/// <summary>
/// The shop's owner, when the scene has one.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameObject shopWindow;

    void Awake()
    {
        Instance = this;
    }

    public void OnClickBuyBtn()
    {
        shopWindow.SetActive(true);
    }
}
