/*
 * Turns mouse input or first-finger input into drag events. init chooses the input type from the
 * platform, and Update polls every frame. While a drag continues, moveTouch dispatches Touch_Move
 * with the offset since the last reading. Release dispatches Touch_End.
 */
using UnityEngine;

public class OS_TouchController : BaseManage<OS_TouchController> {

    Vector2 startTouchPos;
    Vector2 currentTouchPos;
    bool touched;
    TOUCHTYPE currentTouchType;

    public void init() {
        checkTouchType();
    }

    void checkTouchType() {
        // Only iPhone and Android read touches. The Windows editor and every other platform use
        // the mouse.
        switch (Application.platform) {
            case RuntimePlatform.WindowsEditor:
                currentTouchType = TOUCHTYPE.MOUSE;
                break;
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                currentTouchType = TOUCHTYPE.FINGER;
                break;
            default:
                currentTouchType = TOUCHTYPE.MOUSE;
                break;
        }
    }

    void Update() {
        UpdateTouchState();
    }

    /// <summary>更新触屏状态</summary>
    private void UpdateTouchState() {

        if (currentTouchType.Equals(TOUCHTYPE.FINGER))
        {
            //手指操作
            fingerTouch();
        }
        else if (currentTouchType.Equals(TOUCHTYPE.MOUSE))
        {
            //鼠标操作
            mouseTouch();
        }
    }

    private void mouseTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touched = true;
            startTouch();
            // On the press frame touched is already true, so moveTouch runs that same frame with
            // the current position equal to the start, giving a zero offset.
            startTouchPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            touched = false;
            endTouch();
        }

        // While the button is held, a move event is sent every frame, even if the mouse has not
        // moved.
        if (touched)
        {
            currentTouchPos = Input.mousePosition;
            moveTouch();
            startTouchPos = Input.mousePosition;
        }
    }

    private void fingerTouch()
    {
        // Only the first touch is read, and any other fingers are ignored.
        if (Input.touchCount == 0)
        {
            return;
        }
        Touch currentTouch = Input.GetTouch(0);

        if (currentTouch.phase == TouchPhase.Began)
        {
            startTouchPos = currentTouch.position;
            startTouch();
        }
        if (currentTouch.phase == TouchPhase.Moved)
        {
            currentTouchPos = currentTouch.position;
            moveTouch();
            startTouchPos = currentTouch.position;
        }
        // A Canceled touch ends the touch as well.
        if (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled)
        {
            endTouch();
        }
    }

    private void startTouch()
    {

    }

    private void moveTouch()
    {
        // y keeps the exact difference, and z is 0.
        Vector3 moveValue = currentTouchPos - startTouchPos;
        float value = Mathf.Abs(startTouchPos.x - currentTouchPos.x);
        float sign = Mathf.Sign(startTouchPos.x - currentTouchPos.x);
        // Gives the x difference truncated toward zero. With start 100 and current 103.7, value is
        // 3.7, sign is -1, and x becomes 3.
        moveValue.x = (int)(value * -sign);
        if (value <= 0.1f)
        {
            moveValue.x = 0;
        }
        SingleClass<EventDispatcher>.Manage.Dispatch<Vector3>(EventKey.Touch_Move, moveValue);
        // The next offset is measured from this point, so each event carries only the movement
        // since the last one.
        startTouchPos = currentTouchPos;
    }

    public void stayTouch() {

    }

    private void endTouch()
    {
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.Touch_End);
    }
}
