/*
 * Static analytics helpers that each send one event through Connect.postEvent as a category,
 * action and label, and keep no state. Booleans and numbers become label text through string
 * concatenation or ToString, so a bool true becomes "True". Callers across the game call these
 * directly when a button is pressed or a result is known.
 */
using UnityEngine;
using static NativeConnect;

public class GA_Ctrl
{
    /// <summary>
    /// 游戏开场点击按钮
    /// </summary>
    public static void click_Share()
    {
        Connect.postEvent("HomeScreen", "Click", "Share");
    }

    public static void click_Start() 
    {
        Connect.postEvent("HomeScreen", "Click", "Start");
    }

    public static void click_Set() 
    {
        Connect.postEvent("HomeScreen", "Click", "Set");
    }

    public static void click_Vibrate()
    {
        Connect.postEvent("HomeScreen", "Click", "Vibrate");
    }

    public static void click_Sound()
    {
        Connect.postEvent("HomeScreen", "Click", "Sound");
    }

    public static void click_Agility(string agilityValue) 
    {
        Connect.postEvent("Agillity", agilityValue, "use");
    }

    public static void click_Signin(bool state) 
    {
        // Concatenating a bool gives "True" or "False" as the label.
        Connect.postEvent("HomeScreen", "Signin", state + "");
    }

    public static void click_Mode(string mode) 
    {
        // The mode string goes out unchanged as the label, so each mode name becomes its own label
        // value.
        Connect.postEvent("HomeScreen", "Mode", mode);
    }

    public static void click_Gift(bool state) 
    {
        Connect.postEvent("HomeScreen", "Gift", state + "");
    }

    public static void Click_Shop() 
    {
        Connect.postEvent("HomeScreen", "Click", "Shop");
    }

    public static void Click_Lottery() 
    {
        Connect.postEvent("HomeScreen", "Click", "Lottery");
    }

    public static void Click_Achievement() 
    {
        Connect.postEvent("HomeScreen", "Click", "Achievement");
    }

    public static void Click_NoADS() 
    {
        Connect.postEvent("HomeScreen", "Click", "NoADS");
    }

    public static void Click_Video()
    {
        Connect.postEvent("HomeScreen", "Click", "Video");
    }

    public static void Click_VideoSucceed() 
    {
        Connect.postEvent("HomeScreen", "Click", "VideoSucceed");
    }

    public static void click_Challenge(string ChallengeID, bool state) 
    {
        // The challenge id is the action, and the success flag is the label text.
        Connect.postEvent("Challenge/Quest", ChallengeID, state + "");
    }

    public static void FirstGamePlayNumber(int FirstDieTime)
    {
        // An int such as 3 becomes the label "3".
        Connect.postEvent("GamePlay", "FirstGamePlayNumber", FirstDieTime + "");
    }

    public static void PlayFirstHomeScreen(float FirstHomeScreen)
    {
        // A float concatenated to a string uses the current culture, so the decimal separator in
        // the label can differ between devices.
        Connect.postEvent("GamePlay", "FirstHomeScreen", FirstHomeScreen + "");
    }

    public static void click_SkinBuy(string SkinID, bool state) 
    {
        Connect.postEvent("SkinBuy", SkinID, state + "");
    }

    public static void click_SkinBuyWatchAd(string SkinID, bool state) 
    {
        // The flag is appended to a fixed prefix; true gives the label "DemovideowatchTrue".
        Connect.postEvent("SkinBuy", SkinID, "Demovideowatch" + state);
    }

    public static void EndlessLevelPlayTimeORHitScore(int DieTime, int HitScore)
    {
        // Both numbers are sent as text; a DieTime of 30 and a HitScore of 12 give action "30" and
        // label "12".
        Connect.postEvent("EndlessLevelTime", DieTime + "", HitScore + "");
    }

    public static void Fuhuo_VideoLoaded(bool state) 
    {
        Connect.postEvent("ReviveScreen", "ScreenReviveLoaded", state + "");
    }

    public static void Fuhuo_InterADShow(bool state)
    {
        Connect.postEvent("ReviveScreen", "InterAdShow", state + "");
    }

    public static void Fuhuo_ContinueClick() 
    {
        Connect.postEvent("ReviveScreen", "Click", "ContinueClick");
    }

    public static void Fuhuo_VideoWatchClick() 
    {
        Connect.postEvent("ReviveScreen", "Click", "ReviveWatchClick");
    }

    public static void JieSuan_VideoLoaded(bool state) 
    {
        Connect.postEvent("SettlementScreen", "SettlementScreenVideoLoaded", state + "");
    }

    public static void JieSuan_VideoWatchClick()
    {
        Connect.postEvent("SettlementScreen", "Click", "VideoWatchClick");
    }

    public static void JieSuan_GiftClick() 
    {
        Connect.postEvent("SettlementScreen", "Click", "GiftClick");
    }

    public static void JieSuan_GoHomeClick()
    {
        Connect.postEvent("SettlementScreen", "Click", "GoHomeClick");
    }

    public static void JieSuan_RestartClick()
    {
        Connect.postEvent("SettlementScreen", "Click", "RestarClick");
    }

    public static void click_Evaluationpage_Yes(float GameTime, int BestScore) 
    {
        // Each value is glued to its name with no separator; a GameTime of 12.5 and a BestScore of
        // 40 give "GameTime12.5" and "BestScore40".
        Connect.postEvent("Evaluationpage_yes", "GameTime" + GameTime, "BestScore" + BestScore);
    }

    public static void click_Evaluationpage_No(float GameTime, int BestScore) 
    {
        Connect.postEvent("Evaluationpage_No", "GameTime" + GameTime, "BestScore" + BestScore);
    }

    public static void click_skinshare(bool state) 
    {
        Connect.postEvent("Sharescene", "skinshare", state + "");
    }

    public static void click_rankshare(bool state) 
    {
        Connect.postEvent("Sharescene", "rankshare", state + "");
    }

    public static void PlayerCount(string mode, int count)
    {
        // The mode is the action and the count is the label, so a count of 4 in a mode sends "4".
        Connect.postEvent("PlayerCount", mode, count + "");
    }

    public static void OpenGame()
    {
        // The label is the constant "1", so each call counts as one game opening.
        Connect.postEvent("OpenGame", "OpenGame", "1");
    }

    public static void EnterGame()
    {
        Connect.postEvent("EnterGame", "Fist", "1");
    }

    public static void MaxScore(int maxScore) 
    {
        Connect.postEvent("Score", "MaxSocore", maxScore + "");
    }

    public static void Level(int level, bool state)
    {
        // The level number is the action and the result flag is the label.
        Connect.postEvent("Level", level + "", state + "");
    }

    public static void Task_Complete(int taskId) 
    {
        // The label is always "True", because the event is sent only for completed tasks.
        Connect.postEvent("Task", taskId + "", "True");
    }

    public static void Task_VideoLoaded(bool state)
    {
        Connect.postEvent("TaskScreen", "TaskScreenVideoLoaded", state + "");
    }

    public static void Task_VideoWatchClick() 
    {
        Connect.postEvent("TaskScreen", "Click", "VideoWatchClick");
    }

    public static void Turn_VideoLoaded(bool state) 
    {
        Connect.postEvent("TurnScreen", "TurnScreenVideoLoaded", state + "");
    }

    public static void Turn_VideoWatchClick()
    {
        Connect.postEvent("TurnScreen", "Click", "VideoWatchClick");
    }

    public static void Gift_VideoLoaded(bool state)
    {
        Connect.postEvent("GiftScreen", "GiftScreenVideoLoaded", state + "");
    }

    public static void Gift_VideoWatchClick() 
    {
        Connect.postEvent("GiftScreen", "Click", "VideoWatchClick");
    }

    public static void Click_SkinUse(string SkinID) 
    {
        Connect.postEvent("SkinUse", SkinID, "use");
    }

    public static void Click_SkillReleaseMode(string mode) 
    {
        Connect.postEvent("SkillReleaseMode", mode, "Mode");
    }

    public static void Click_SkillUse(int skillId)
    {
        // ToString on an int gives the same text as the concatenation used elsewhere, for example
        // "5".
        Connect.postEvent("Skill", skillId.ToString(), "use");

    }

    public static void PickUpProps(string prop, int count)
    {
        Connect.postEvent("PickUpProps", prop, count.ToString());
    }

    public static void Click_TourTime(float tourtime) 
    {
        // float.ToString also follows the current culture, as the concatenations above do.
        Connect.postEvent("GAME", "TourTime", tourtime.ToString());

    }
    public static void RewardCount(string str)
    {
    }

}
