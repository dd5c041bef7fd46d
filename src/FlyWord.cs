/*
 * Shows a rising score label. showFlyWord sets the text to "+N", activates the object and starts
 * doFly, which lerps the anchored position upward over half a second. doFly then hides the object
 * and passes it back through the callback, so the caller can reuse it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FlyWord : MonoBehaviour {

    private RectTransform _rTm;
    private RectTransform rTm {
        get {
            if (_rTm == null) {
                _rTm = transform as RectTransform;
            }
            return _rTm;
        }
    }

    private Text _flyText;
    private Text flyText {
        get {
            if (_flyText == null) {
                _flyText = rTm.GetComponent<Text>();
            }
            return _flyText;
        }
    }

    /// <summary>
    /// Keeps the current x. The y always restarts at -270 and ends at -145, so a reused label
    /// starts from the same height each time.
    /// </summary>
    public void showFlyWord(int addScore, Action<FlyWord> callBack) {
        flyText.text = string.Format("+{0:D}", addScore);
        Vector2 startPos = new Vector2(rTm.anchoredPosition.x, -270);
        Vector2 targetPos = new Vector2(rTm.anchoredPosition.x, -145);
        gameObject.SetActive(true);
        StartCoroutine(doFly(startPos, targetPos, callBack));
    }

    private IEnumerator doFly(Vector2 startPos, Vector2 targetPos, Action<FlyWord> callBack ) {
        float dur = 0;
        float time = 0.5f;
        // On the last frame dur / time passes 1, and Vector2.Lerp clamps it, so the label lands
        // exactly on targetPos before it is hidden.
        while (dur <= time) {
            dur += Time.deltaTime;
            rTm.anchoredPosition = Vector2.Lerp(startPos, targetPos, dur / time);
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
        if (callBack != null) {
            callBack(this);
        }
    }

}
