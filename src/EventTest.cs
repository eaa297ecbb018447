/*
 * EventTrigger subclass that overrides its event handlers only to log each handler's name, which
 * traces which UI events reach the object. None of the overrides call the base method, so entries
 * configured in the EventTrigger's own list are not run for these events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventTest : EventTrigger 
{
    public override void OnBeginDrag(PointerEventData data) 
    {
        Debug.Log("OnBeginDrag called.");
    }

    public override void OnCancel(BaseEventData data)
    {
        Debug.Log("OnCancel called.");
    }

    public override void OnDeselect(BaseEventData data)
    {
        Debug.Log("OnDeselect called.");
    }

    public override void OnDrag(PointerEventData data)
    {
        Debug.Log("OnDrag called.");
    }

    public override void OnDrop(PointerEventData data)
    {
        Debug.Log("OnDrop called.");
    }

    public override void OnEndDrag(PointerEventData data)
    {
        Debug.Log("OnEndDrag called.");
    }

    /// <summary>
    /// Raised on press, once a drag handler is found and before the drag threshold is passed, so it
    /// can log even when no drag follows.
    /// </summary>
    public override void OnInitializePotentialDrag(PointerEventData data)
    {
        Debug.Log("OnInitializePotentialDrag called.");
    }

    /// <summary>
    /// Move, Submit and Cancel come from navigation input and reach the object only while it is
    /// selected.
    /// </summary>
    public override void OnMove(AxisEventData data)
    {
        Debug.Log("OnMove called.");
    }

    public override void OnPointerClick(PointerEventData data)
    {
        Debug.Log("OnPointerClick called.");
    }

    public override void OnPointerDown(PointerEventData data)
    {
        Debug.Log("OnPointerDown called.");
    }

    public override void OnPointerEnter(PointerEventData data)
    {
        Debug.Log("OnPointerEnter called.");
    }

    public override void OnPointerExit(PointerEventData data)
    {
        Debug.Log("OnPointerExit called.");
    }
    
    public override void OnPointerUp(PointerEventData data)
    {
        Debug.Log("OnPointerUp called.");
    }

    /// <summary>
    /// Fires for scroll-wheel input over the object.
    /// </summary>
    public override void OnScroll(PointerEventData data)
    {
        Debug.Log("OnScroll called.");
    }

    public override void OnSelect(BaseEventData data)
    {
        Debug.Log("OnSelect called.");
    }

    public override void OnSubmit(BaseEventData data)
    {
        Debug.Log("OnSubmit called.");
    }

    /// <summary>
    /// Called every frame while the object stays selected, so this logs continuously.
    /// </summary>
    public override void OnUpdateSelected(BaseEventData data)
    {
        Debug.Log("OnUpdateSelected called.");
    }
}
