/*
 * Pop-up that shows a won skin. show loads the sprite, hides the background and starts a coroutine
 * that reveals it after one second, then spins the light every frame until the object is
 * deactivated, which stops the coroutine. Closing plays a button sound, hides the pop-up and
 * requests an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OS_SkinObtain : MonoBehaviour {
    private GameObject bgObj;
    private Transform lightTm;
    private Image icon;

    public void init() {
        bgObj = transform.Find("Bg").gameObject;
        lightTm = transform.Find("Bg/Light");
        icon = transform.Find("Bg/Icon/Mask/icon").GetComponent<Image>();
        transform.Find("Bg/CloseBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Close);
    }

    public void show(int skinId) {
        icon.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("ItemRes", skinId.ToString());
        icon.SetNativeSize();
        bgObj.SetActive(false);
        gameObject.SetActive(true);
        StartCoroutine(doRotateLight());
    }

    IEnumerator doRotateLight() {
        yield return new WaitForSeconds(1);
        bgObj.SetActive(true);
        while (true) {
            // The turn is scaled by frame time to about 5 degrees per second.
            lightTm.Rotate(lightTm.forward * Time.deltaTime * 5);
            yield return new WaitForEndOfFrame();
        }
    }

    private void btnCallBack_Close() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gameObject.SetActive(false);
        AdMgr.Instance.ShowInterAd();
    }
}
