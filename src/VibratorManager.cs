/*
 * Keeps a vibration on/off flag in PlayerPrefs and triggers a short native vibration only while it
 * is on.
 */
using UnityEngine;

public class VibratorManager : SingleClass<VibratorManager> {

    private string PP_VIBRATOR_STATE = "ppVibratorState";
    public bool vibratorState {
        get {
            // An unset key defaults to 1, so vibration starts enabled.
            return PlayerPrefs.GetInt(PP_VIBRATOR_STATE, 1).Equals(1);
        }
        set {
            PlayerPrefs.SetInt(PP_VIBRATOR_STATE, value ? 1 : 0);
        }
    }

    public void playVibrator() {
        if (vibratorState) {
            NativeConnect.Connect.vibrate("30");
        }
    }

}
