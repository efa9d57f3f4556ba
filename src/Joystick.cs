/*
 * Turns pointer presses and drags on a UI image into InputDirection, a vector whose x and z come
 * from the screen x and y and whose length is held to at most 1 by drags. Flags select the mode:
 * getPointer gives an on-screen stick with a knob that moves, cameraSwipeArea gives a swipe area
 * that uses raw local coordinates, and with neither flag set the control reports Vector3.one while
 * dragged. OnPointerDown passes presses on to OnDrag except in swipe mode, and OnPointerUp zeroes
 * the direction and recentres the knob.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public GameObject Pointer;
	private Image bgImg;
	private Image joystickImg;
	private Vector3 inputVector;
    public bool getPointer, cameraSwipeArea;
    private int touch;
    private Vector2 touchRef;

    public Vector3 InputDirection { set; get; }

    void Start()
	{

        if (getPointer)
        {
            bgImg = GetComponent<Image>();
            joystickImg = Pointer.GetComponent<Image>();
        }
        if (cameraSwipeArea)
        {
            bgImg = GetComponent<Image>();
        }

        InputDirection =Vector3.zero;
        touchRef = Vector2.zero;
    }

    public virtual void OnDrag(PointerEventData ped)
	{
        Vector2 pos = Vector2.zero;

        // The image references may be null when Start did not run with getPointer set, so they are
        // checked before use and fetched lazily below.
        if (getPointer && bgImg != null && joystickImg != null && (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos)))
        {
            // Dividing by the rect size turns local coordinates into fractions of the image.
            pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

            // The mapping gives -1 to 1 for a pivot of 0 or 1; for example, with pivot 0 and width
            // 200, a touch at x = 150 becomes 0.75 and then 0.5.
            float x = (bgImg.rectTransform.pivot.x == 1) ? pos.x * 2 + 1 : pos.x * 2 - 1;
            float y = (bgImg.rectTransform.pivot.y == 1) ? pos.y * 2 + 1 : pos.y * 2 - 1;

            InputDirection = new Vector3(x, 0, y);
            InputDirection = (InputDirection.magnitude > 1) ? InputDirection.normalized : InputDirection;

            // The knob travels at most a fifth of the background's size from its centre.
            joystickImg.rectTransform.anchoredPosition = new Vector3(InputDirection.x * (bgImg.rectTransform.sizeDelta.x / 5), InputDirection.z * (bgImg.rectTransform.sizeDelta.y / 5));
        }

        // References filled in here take effect on the next drag event.
        if (getPointer && bgImg == null)
        {
            bgImg = GetComponent<Image>();
        }

        if (getPointer && joystickImg == null){
            joystickImg = Pointer.GetComponent<Image>();
        }

        // With neither mode set, any drag reports Vector3.one, so the control acts as a held
        // button.
        if (!getPointer && !cameraSwipeArea)
        {
            InputDirection = Vector3.one;
        }

        // In swipe mode pos is in local units, so any point more than one unit from the pivot
        // becomes a unit direction.
        if(cameraSwipeArea && (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos)))
        {
            InputDirection = new Vector3(pos.x, 0, pos.y);
            InputDirection = (InputDirection.magnitude > 1) ? InputDirection.normalized : InputDirection;
        }
    }

    public virtual void OnPointerDown(PointerEventData ped) {

        if (!cameraSwipeArea)
        {
            OnDrag(ped);
        }

        // In swipe mode, y stores a press count rather than a drag: a press with y above 0 clears
        // the direction first.
        if(cameraSwipeArea && InputDirection.y > 0) { InputDirection = Vector3.zero; }

        if (cameraSwipeArea)
        {
            touch++;
        }

        // Every second press adds 1 to y; for example, the first press leaves touch at 1 and the
        // second resets it to 0 and adds (0,1,0).
        if (cameraSwipeArea && touch >= 2)
        {
            touch = 0;
            //increase degree for "pseudo" rotation
            InputDirection = InputDirection + new Vector3(0,1,0);
        }
    }

	/// <summary>
	/// Releasing always zeroes the direction, and a missing knob image is fetched here for the next
	/// use.
	/// </summary>
	public virtual void OnPointerUp(PointerEventData ped)
	{
		InputDirection = Vector3.zero;

        if (getPointer && joystickImg != null)
        {
            joystickImg.rectTransform.anchoredPosition = Vector3.zero;
        }
        else if(getPointer && joystickImg == null) {

            joystickImg = Pointer.GetComponent<Image>();

        }

        if (!getPointer)
        {
            InputDirection = Vector3.zero;
        }

        if (cameraSwipeArea)
        {
            touchRef = new Vector2(0, 0);
        }
    }
}
