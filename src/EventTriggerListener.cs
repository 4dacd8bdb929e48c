/*
 * Adds a click handler next to any the Button already has.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class EventTriggerListener
{
    public static void OnClickAddListener(Button button, UnityAction action)
    {
        button.onClick.AddListener(action);
    }
}
