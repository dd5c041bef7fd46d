/*
 * Keeps one effect object attached to the game camera, created on first use, and shows or hides it
 * on request; the snake turns it on while the player moves fast.
 */
using UnityEngine;

public class OS_SnakeSurprises : SingleClass<OS_SnakeSurprises>
{
    Transform _surprisesTm;
    Transform surprisesTm
    {
        get
        {
            if (_surprisesTm == null)
            {
                var surprisesGo = ResourcesManage.Manage.loadAsset<GameObject>("Snake", "SnakeSurprises");
                surprisesGo = GameObject.Instantiate(surprisesGo);
                surprisesGo.transform.SetParent(OS_SceneObject.Manage.GameCamera.transform, false);
                // Set in camera-local space, because the false argument to SetParent keeps no
                // world position, so the effect stays 6 up and 20 ahead of the camera, tilted 25
                // degrees.
                surprisesGo.transform.localPosition = new Vector3(0, 6, 20);
                surprisesGo.transform.localEulerAngles = new Vector3(-25, 0, 0);
                _surprisesTm = surprisesGo.transform;
            }
            return _surprisesTm;
        }
    }

    public void setSurprisesActive(bool isActive)
    {
        surprisesTm.gameObject.SetActive(isActive);
    }
}
