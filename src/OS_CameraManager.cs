/*
 * Moves the game camera in response to events: init subscribes to player movement, skill state
 * changes and camera resets. followMain eases the camera toward a point offsetZ behind the player,
 * and resetPos places it above and behind the snake's head. switchTheAngle raises and tilts the
 * camera over one second when the MeatBombChariot skill turns on, and lowers it again when the
 * skill turns off.
 */
using System.Collections;
using UnityEngine;

public class OS_CameraManager : MonoBehaviour {

    private Vector3 targetPos;

    private float offsetZ = 6;
    private float offsetY = 6;

    private Vector3 OffsetPos;

    public void init() {
        SingleClass<EventDispatcher>.Manage.AddListener<Vector3>(EventKey.PlayerMove, followMain);
        SingleClass<EventDispatcher>.Manage.AddListener<SkillType,int,bool>(EventKey.UpdateSkillState, switchTheAngle);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.ResetCameraPos, resetPos);
    }

    private void resetPos() {
        transform.position = new Vector3(transform.position.x, BaseManage<OS_MainSnake>.Manage.headPoint.y + offsetY, BaseManage<OS_MainSnake>.Manage.headPoint.z - offsetZ);
    }

    /// <summary>
    /// x is pinned to 0 and y is kept. The camera moves only when the target lies ahead on z, so it
    /// never backs up. At 60 fps the factor 10 * deltaTime is about 0.17 per frame.
    /// </summary>
    private void followMain(Vector3 mainPos) {
        targetPos.x = 0;
        targetPos.y = transform.position.y;
        targetPos.z = mainPos.z - offsetZ;
        if (targetPos.z > transform.position.z) {
            transform.position = Vector3.Lerp(transform.position, targetPos, 10.0f * Time.deltaTime);
        }
    }

    /// <summary>
    /// For example, isState true goes to height 10 and pitch 40, and false goes back to height 6
    /// and pitch 25.
    /// </summary>
    private void switchTheAngle(SkillType skillType, int skillTime, bool isState) {
        if (skillType.Equals(SkillType.MeatBombChariot)) {
            float targetPosY = isState ? 10: 6;
            float targetEulerX = isState ? 40 : 25;
            base.StartCoroutine(doSwitchTheAngle(targetPosY, targetEulerX));
        }
    }

    /// <summary>
    /// Only y and the x rotation are animated. The x and z position keep whatever followMain sets,
    /// and the y and z rotation are forced to zero.
    /// </summary>
    private IEnumerator doSwitchTheAngle(float targetPosY, float targetEulerX) {
        float dur = 0;
        float time = 1.0f;
        float startPosY = transform.position.y;
        float startEulerX = transform.localEulerAngles.x;
        while (dur <= time) {
            dur += Time.deltaTime;
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(startPosY, targetPosY, dur / time), transform.position.z);
            transform.localEulerAngles = new Vector3(Mathf.Lerp(startEulerX, targetEulerX, dur / time), 0, 0);
            yield return new WaitForEndOfFrame();
        }
    }

}
