/*
 * Reports a swipe as the pointer's movement from drag start to drag end, passing that delta to the
 * delegate given to Setup; Setup also resets the attached ScrollRect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonSwipeControlsScript : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IEventSystemHandler
{
	public delegate void ButtonSwipeControls(Vector2 endPosition);

	private ScrollRect scrollRect;

	private ButtonSwipeControls buttonSwipeControls;

	private Vector2 dragPosition = new Vector2(0f, 0f);

	public void OnBeginDrag(PointerEventData data)
	{
		dragPosition = data.position;
	}

	public void OnEndDrag(PointerEventData data)
	{
		Vector2 endPosition = data.position - dragPosition;
		// Setup must have run first, since the stored delegate is called directly; e.g. start
		// (100,200) and end (40,210) pass (-60,10).
		buttonSwipeControls(endPosition);
	}

	public void Setup(ButtonSwipeControls controls)
	{
		scrollRect = base.gameObject.GetComponent<ScrollRect>();
		buttonSwipeControls = controls;
		ResetPosition();
	}

	public void ResetPosition()
	{
		// Normalized 0 puts the ScrollRect at its left and bottom edges.
		scrollRect.horizontalNormalizedPosition = 0f;
		scrollRect.verticalNormalizedPosition = 0f;
	}
}
