using UnityEngine;

/// <summary>
/// A window that UIMainController pushes on its stack.
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
    public virtual void OnWindowEnter()
    {
    }
}
