/*
 * Holds the player's saved profile as one string-to-string dictionary, loaded through
 * PlayerPrefsExtend in init and written back by SaveGameConfig. init also subscribes handlers to
 * EventDispatcher keys; apart from gold, top score and skin video counts, every change arrives
 * through those handlers. Each property parses its entry on read and, when absent, first inserts a
 * default, so the default is saved too. Id lists are stored as colon-joined strings and skin video
 * counts as '&'-joined id:count pairs, with parsed copies cached in fields and updated alongside
 * the strings.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using UnityEngine.Events;

public class OS_User : SingleClass<OS_User>
{
    /// <summary>
    /// Keys into userDataDic; renaming one orphans the value already saved under the old key.
    /// </summary>
    const string Tag_Gold = "User_Gold";
    const string Tag_TopScore = "User_TopScore";
    const string Tag_Lottery = "User_Lottery";
    const string Tag_EquipSkin = "User_EquipSkin";
    const string Tag_Skins = "User_Skins";
    const string Tag_SkinsVideo = "User_SkinsVideo";
    const string Tag_LoginAwardId = "User_LoginAwardId";
    const string Tag_LoginAwardTime = "User_LoginAwardTime";
    const string Tag_OnlineAwardId = "User_OnlineAwardId";
    const string Tag_OnlineAwardTime = "User_OnlineAwardTime";
    const string Tag_GameDayOfYear = "User_GameDayOfYear";
    const string Tag_Agility = "User_Agility";
    const string Tag_FulfilTasks = "User_FulfilTasks";
	const string Tag_TaskAward = "User_TaskAward";

	Dictionary<string, string> _UserDataDic;
	/// <summary>
	/// Created empty on first access so reads before loading still work; the load callback in init
	/// replaces it wholesale.
	/// </summary>
	Dictionary<string,string> userDataDic{
		get{
		    if(_UserDataDic == null)
			{
				_UserDataDic = new Dictionary<string, string>();
			}
			return _UserDataDic;
		}
		set
		{
			_UserDataDic = value;
		}
	}
    
	/// <summary>
	/// Listeners are registered before the load request, so an event handled before the data
	/// arrives writes into the temporary dictionary that the loaded one then replaces.
	/// </summary>
	public void init( Action loadDataCallBack )
	{
     	SingleClass<EventDispatcher>.Manage.AddListener<int> ( EventKey.NewDayHasCome , aNewDayHasCome );
        SingleClass<EventDispatcher>.Manage.AddListener<int> ( EventKey.ChangeAgility , changeAgility );
	    SingleClass<EventDispatcher>.Manage.AddListener<int,int> ( EventKey.UpdateOnlineGiftId , setOnlineAward );
	    SingleClass<EventDispatcher>.Manage.AddListener<int> ( EventKey.UpdateLoginGiftId , setLoginAward );
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.SwitchTheSkin, switchTheSkin);
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.UnlockTheSkin, unlockTheSkin);
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.UpDateLottery, upDateLottery);
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.FulfilTheNewTask, fulfilTheNewTask);
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.ReceiveTaskReward, receiveNewTaskRewards);
        
		

	    // loadDataCallBack runs only after userDataDic has been swapped, so it can read loaded
	    // values; it may be null.
	    BaseManage<PlayerPrefsExtend>.Manage.GetValue( delegate(Dictionary<string,string> param) {
			
			userDataDic = param;
			if(loadDataCallBack != null)
			{
				loadDataCallBack();
			}
        });
	}

    #region GOLD
    public int gold
    {
        get
        {
            // Inserts "0" when missing; int.Parse throws if the stored text is not an integer.
            if(!userDataDic.ContainsKey(Tag_Gold))
            {
                userDataDic.Add(Tag_Gold, "0");
            }
            return int.Parse(userDataDic[Tag_Gold]);
        }
        private set
        {
            userDataDic[Tag_Gold] = value.ToString();
        }
    }
    /// <summary>
    /// Adds a signed delta, e.g. gold 120 with difference -50 stores "70".
    /// </summary>
    public void onGoldChange(int difference)
    {
        gold += difference;
    }
    #endregion

    #region LoginGift
    public int loginAwardId
    {
        get { if (!userDataDic.ContainsKey(Tag_LoginAwardId)) { userDataDic.Add(Tag_LoginAwardId, "0"); } return int.Parse(userDataDic[Tag_LoginAwardId]); }
        private set { userDataDic[Tag_LoginAwardId] = value.ToString(); }
    }
    public DateTime loginAwardTime
    {
        // A missing entry stores and returns the moment of first access; values round-trip through
        // DateTime.ToString and Convert.ToDateTime, both using the current culture.
        get { if (!userDataDic.ContainsKey(Tag_LoginAwardTime)) { userDataDic.Add(Tag_LoginAwardTime, DateTime.Now.ToString()); } return System.Convert.ToDateTime(userDataDic[Tag_LoginAwardTime]); }
        private set { userDataDic[Tag_LoginAwardTime] = value.ToString(); }
    }
    /// <summary>
    /// Stamps the award time one day ahead, e.g. a call at 10:00 stores 10:00 the next day.
    /// </summary>
    private void setLoginAward(int tempId)
    {
        loginAwardId = tempId;
        loginAwardTime = DateTime.Now.AddDays(1);
    }
    #endregion

    #region OnlineGift
    public int onlineAwardId
    {
        // Defaults to 1, the same id aNewDayHasCome resets to.
        get { if (!userDataDic.ContainsKey(Tag_OnlineAwardId)) { userDataDic.Add(Tag_OnlineAwardId, "1"); } return int.Parse(userDataDic[Tag_OnlineAwardId]); }
        private set { userDataDic[Tag_OnlineAwardId] = value.ToString(); }
    }
    public DateTime onlineAwardTime
    {
        get { if (!userDataDic.ContainsKey(Tag_OnlineAwardTime)) { userDataDic.Add(Tag_OnlineAwardTime, DateTime.Now.ToString()); } return System.Convert.ToDateTime(userDataDic[Tag_OnlineAwardTime]); }
        private set { userDataDic[Tag_OnlineAwardTime] = value.ToString(); }
    }
    /// <summary>
    /// Stores the id and a time seconds from now; seconds 0 stores the current moment.
    /// </summary>
    private void setOnlineAward(int tempId,int seconds)
    {
		onlineAwardId = tempId;
        onlineAwardTime = DateTime.Now.AddSeconds(seconds);
    }
    public int gameDayOfYear
    {
        get { if (!userDataDic.ContainsKey(Tag_GameDayOfYear)) { userDataDic.Add(Tag_GameDayOfYear, "0"); } return int.Parse(userDataDic[Tag_GameDayOfYear]); }
        private set { userDataDic[Tag_GameDayOfYear] = value.ToString(); }
    }
    /// <summary>
    /// The values are reset before ResetOnlineGift is dispatched so listeners read the new id and
    /// time.
    /// </summary>
    private void aNewDayHasCome(int day)
    {
        gameDayOfYear = day;
        setOnlineAward(1, 0);
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.ResetOnlineGift);
    }

    #endregion

    #region LeaderBoard
    public int topScore
	{
		get { if (!userDataDic.ContainsKey(Tag_TopScore)) { userDataDic.Add(Tag_TopScore, "0"); } return int.Parse(userDataDic[Tag_TopScore]); }
		private set { userDataDic[Tag_TopScore] = value.ToString(); }
	}
	public void setTopScore(int maxScore)
	{
		topScore = maxScore;
	}
   #endregion

    #region Lottery
    public int lottery
    {
        // Defaults to 500 on first read.
        get { if (!userDataDic.ContainsKey(Tag_Lottery)) { userDataDic.Add(Tag_Lottery, "500"); } return int.Parse(userDataDic[Tag_Lottery]); }
        private set { userDataDic[Tag_Lottery] = value.ToString(); }
    }
    private void upDateLottery( int templottery )
    {
        lottery = templottery;
    }
    #endregion

    #region Skin
    public int equipSkin
    {
        // Defaults to skin 1, also the only entry in a fresh skins list.
        get { if (!userDataDic.ContainsKey(Tag_EquipSkin)) { userDataDic.Add(Tag_EquipSkin, "1"); } return int.Parse(userDataDic[Tag_EquipSkin]); }
        private set { userDataDic[Tag_EquipSkin] = value.ToString(); }
    }
    private void switchTheSkin(int tempId)
    {
        equipSkin = tempId;
    }

    /// <summary>
    /// Parsed cache of the Tag_Skins string, built once from whatever dictionary exists at first
    /// read, so read it only after loading.
    /// </summary>
    List<int> _skins;
    public List<int> skins
    {
        get
        {
            if (_skins == null)
            {
                if (!userDataDic.ContainsKey(Tag_Skins)) { userDataDic.Add(Tag_Skins, "1"); }
                // Stored "1:4:7" parses to [1, 4, 7]; the "1" default keeps the string non-empty,
                // since int.Parse throws on an empty piece.
                _skins = userDataDic[Tag_Skins].Split(':').ToList().ConvertAll(x => int.Parse(x));
            }
            return _skins;
        }
    }
    /// <summary>
    /// Repeats are ignored; otherwise the id goes into both the cached list and the string, e.g.
    /// "1:4" with 7 becomes "1:4:7".
    /// </summary>
    private void unlockTheSkin(int tempId)
    {
        if (!skins.Contains(tempId))
        {
            skins.Add(tempId);
            userDataDic[Tag_Skins] = string.Format("{0:s}:{1:D}", userDataDic[Tag_Skins], tempId);
        }
    }
    /// <summary>
    /// Remaining video counts per skin id, e.g. "3:2&amp;5:1" parses to {3→2, 5→1}; a repeated id
    /// keeps its first count.
    /// </summary>
    Dictionary<int, int> _skinsVideoDic;
    Dictionary<int, int> skinsVideoDic
    {
        get
        {
            if (_skinsVideoDic == null)
            {
                string skinsVideoStr = "";
                // On a miss TryGetValue sets skinsVideoStr to null, and that null is stored; the
                // parse below treats it as no pairs.
                if (!userDataDic.TryGetValue(Tag_SkinsVideo, out skinsVideoStr))
                {
                    userDataDic.Add(Tag_SkinsVideo, skinsVideoStr);
                }
                _skinsVideoDic = new Dictionary<int, int>();
                if (!string.IsNullOrEmpty(skinsVideoStr))
                {
                    foreach (string dicStr in skinsVideoStr.Split('&'))
                    {
                        string[] skinsVideo = dicStr.Split(':');
                        int skinId = int.Parse(skinsVideo[0]);
                        int videoCount = int.Parse(skinsVideo[1]);
                        if (!_skinsVideoDic.ContainsKey(skinId))
                            _skinsVideoDic.Add(skinId, videoCount);
                    }
                }
            }
            return _skinsVideoDic;
        }
    }

    /// <summary>
    /// A skin seen for the first time starts at maxCount; that pair stays only in the cache until
    /// updateSkinVideo rewrites the stored string.
    /// </summary>
    public int getSkinVideoCount(int skinId, int maxCount)
    {
        if (!skinsVideoDic.ContainsKey(skinId))
        {
            skinsVideoDic.Add(skinId, maxCount);
        }
        Debug.Log(skinsVideoDic);
        return skinsVideoDic[skinId];
    }
    /// <summary>
    /// Decrements only known skins, so getSkinVideoCount must run first, then rebuilds the whole
    /// string: {3→2, 5→1} after updating 3 builds "&amp;3:1&amp;5:1", and Remove(0, 1) drops the
    /// leading '&amp;' to give "3:1&amp;5:1".
    /// </summary>
    public void updateSkinVideo(int skinId)
    {
        if (skinsVideoDic.ContainsKey(skinId))
        {
            skinsVideoDic[skinId] = skinsVideoDic[skinId] - 1;
            StringBuilder videoDicStr = new StringBuilder();
            foreach (var item in skinsVideoDic)
            {
                videoDicStr.AppendFormat("&{0:D}:{1:D}", item.Key, item.Value);
            }
            videoDicStr.Remove(0, 1);
            userDataDic[Tag_SkinsVideo] = videoDicStr.ToString();
        }
    }
    #endregion

    #region Health
    public int agility
    {
        // Defaults to 5; changeAgility replaces the value rather than adding to it.
        get { if (!userDataDic.ContainsKey(Tag_Agility)) { userDataDic.Add(Tag_Agility, "5"); } return int.Parse(userDataDic[Tag_Agility]); }
        private set { userDataDic[Tag_Agility] = value.ToString(); }
    }
    private void changeAgility(int num)
    {
        agility = num;
    }
    #endregion

    #region Task
    private List<int> _fulfilTaskList;
    public List<int> fulfilTaskList
    {
        get
        {
            if (_fulfilTaskList == null)
            {
                _fulfilTaskList = new List<int>();
                string fulfilTasksStr = "";
                // On a miss the out value is null, so it is reset to an empty string before being
                // stored.
                if (!userDataDic.TryGetValue(Tag_FulfilTasks, out fulfilTasksStr))
                {
                    fulfilTasksStr = "";
                    userDataDic.Add(Tag_FulfilTasks, fulfilTasksStr);
                }
                if (!string.IsNullOrEmpty(fulfilTasksStr))
                {
                    _fulfilTaskList = fulfilTasksStr.Split(':').ToList().ConvertAll(x => int.Parse(x));
                }

            }
            return _fulfilTaskList;
        }
    }
    /// <summary>
    /// Repeats are ignored; the first id is written bare so the string never starts with ':', e.g.
    /// "" then 2 then 5 gives "2" then "2:5". Always signals true after adding.
    /// </summary>
    private void fulfilTheNewTask(int tempId)
    {
        if (!fulfilTaskList.Contains(tempId))
        {
            fulfilTaskList.Add(tempId);
            if (string.IsNullOrEmpty(userDataDic[Tag_FulfilTasks]))
            {
                userDataDic[Tag_FulfilTasks] = tempId.ToString();
            }
            else
            {
                userDataDic[Tag_FulfilTasks] = string.Format("{0:s}:{1:D}", userDataDic[Tag_FulfilTasks], tempId);
            }
            SingleClass<EventDispatcher>.Manage.Dispatch<bool>(EventKey.UpdateTaskSignal, true);
        }
    }
    /// <summary>
    /// Ids whose reward has been claimed, stored like fulfilTaskList.
    /// </summary>
    private List<int> _taskAwardList;
    public List<int> taskAwardList
    {
        get
        {
            if (_taskAwardList == null)
            {
                _taskAwardList = new List<int>();
                string taskAwardStr = "";
                if (!userDataDic.TryGetValue(Tag_TaskAward, out taskAwardStr))
                {
                    taskAwardStr = "";
                    userDataDic.Add(Tag_TaskAward, taskAwardStr);
                }
                if (!string.IsNullOrEmpty(taskAwardStr))
                {
                    _taskAwardList = taskAwardStr.Split(':').ToList().ConvertAll(x => int.Parse(x));
                }
            }
            return _taskAwardList;
        }
    }
    private void receiveNewTaskRewards(int tempId)
    {
        if (!taskAwardList.Contains(tempId))
        {
            taskAwardList.Add(tempId);
            if (string.IsNullOrEmpty(userDataDic[Tag_TaskAward]))
            {
                userDataDic[Tag_TaskAward] = tempId.ToString();
            }
            else
            {
                userDataDic[Tag_TaskAward] = string.Format("{0:s}:{1:D}", userDataDic[Tag_TaskAward], tempId);
            }
            // The signal stays on while fulfilled tasks outnumber claimed rewards: 3 and 2 gives
            // true, 3 and 3 gives false.
            SingleClass<EventDispatcher>.Manage.Dispatch<bool>(EventKey.UpdateTaskSignal, fulfilTaskList.Count > taskAwardList.Count);
        }
    }
    #endregion

    /// <summary>
    /// Every change above lives only in memory until this hands the whole dictionary to Save.
    /// </summary>
    public void SaveGameConfig()
    {
        BaseManage<PlayerPrefsExtend>.Manage.Save(userDataDic);
    }
}
