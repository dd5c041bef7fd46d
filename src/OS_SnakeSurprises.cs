using UnityEngine;

/// <summary>
/// Speed effect attached to the game camera, created when first used at a fixed offset in front of
/// the camera.
/// </summary>
public class OS_SnakeSurprises : SingleClass<OS_SnakeSurprises>
{
    Transform _surprisesTm;
    Transform surprisesTm
    {
        get
        {
            if (_surprisesTm == null)
            {
                var temp = ResourcesManage.Manage.loadAsset<GameObject>("Snake", "SnakeSurprises");
                temp = GameObject.Instantiate(temp);
                temp.transform.SetParent(OS_SceneObject.Manage.GameCamera.transform, false);
                temp.transform.localPosition = new Vector3(0, 6, 20);
                temp.transform.localEulerAngles = new Vector3(-25, 0, 0);
                _surprisesTm = temp.transform;
            }
            return _surprisesTm;
        }
    }

    public void setSurprisesActive(bool isActive)
    {
        surprisesTm.gameObject.SetActive(isActive);
    }
}
