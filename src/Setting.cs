using UnityEngine;

/// <summary>
/// The settings panel.
/// </summary>
public class Setting : MonoBehaviour
{
}
