/*
 * Challenge window that builds one row per TaskData entry by reusing and cloning the first child
 * of the scroll content. Each row takes its starting state from OS_User: a task in both
 * fulfilTaskList and taskAwardList is Completel, one only in fulfilTaskList is CanReceive, and any
 * other is Unfinished. A FulfilTheNewTask event moves the matching row to CanReceive. Pressing
 * that row's GetAward button marks it Completel, dispatches ReceiveTaskReward with the id, adds
 * the row's gold and shows its particle effect. Each time the window opens, every row's effect is
 * hidden again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OS_WChallenge : GameWindow {

    private List<ChallengeItem> challengeList;

    public override void init() {

        Button btn_close = transform.Find("CloseBtn").GetComponent<Button>();
        btn_close.onClick.AddListener(btnCallBack_Close);

        Transform tmContent = transform.Find("Scroll View/Viewport/Content");
        Transform tmItem = tmContent.GetChild(0);
        challengeList = new List<ChallengeItem>();
        // Row i is built from getData(i) for i from 1 to Count. A table Count of 6 yields six rows.
        for (int i = 1; i <= DataManage.Manage.getTable<TaskData>().table.Count; i++)  //初始化Content容器
        {
            Transform tm = null;
            // The first row reuses the template child, so no unfilled template is left in the
            // list.
            if (i == 1)
            {
                tm = tmItem;
            }
            else {
                tm = Instantiate(tmItem).transform;
                // Passing false to SetParent keeps the clone's local layout values rather than its
                // world position.
                tm.SetParent(tmContent, false);
            }
            ChallengeItem item = new ChallengeItem(DataManage.Manage.getTable<TaskData>().getData(i), tm);
            challengeList.Add(item);
        }

        // The listener is added once in init, so tasks finished while the window is hidden still
        // update their rows.
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.FulfilTheNewTask, fulfilTheNewTask);

    }

    public void showView() {
        this.gameObject.SetActive(true);

        // Particle effects turned on by an earlier claim stay visible only until the window is
        // shown again.
        challengeList.ForEach(item => {
            item.hideEffect();
        });
    }


    /// <summary>
    /// 完成新任务
    /// </summary>
    /// <param name="taskId">任务ID</param>
    private void fulfilTheNewTask(int taskId) {
        // Find returns null when no row carries that id, and that case is ignored.
        ChallengeItem item = challengeList.Find(a => a.taskId.Equals(taskId));
        if (item != null) {
            item.completelTasks();
        }
    }


    private void btnCallBack_Close() {
        this.gameObject.SetActive(false);
    }



    public class ChallengeItem {

        public enum TaskState { 
            Unfinished,
            CanReceive,
            Completel
        }

        public int taskId;
        private int awardNum;
        private GameObject unfinishedGo;
        private GameObject  canReceiveGo;
        private GameObject completelGo;
        private GameObject effectGo;

        private TaskState _taskState;
        /// <summary>
        /// The setter first switches off all three groups, so exactly one is visible after any
        /// assignment; any value other than CanReceive or Completel shows Unfinished.
        /// </summary>
        private TaskState taskState {
            set {
                unfinishedGo.SetActive(false);
                canReceiveGo.SetActive(false);
                completelGo.SetActive(false);
                _taskState = value;
                switch (_taskState) { 
                    case TaskState.CanReceive:
                        canReceiveGo.SetActive(true);
                        break;
                    case TaskState.Completel:
                        completelGo.SetActive(true);
                        break;
                    default:
                        unfinishedGo.SetActive(true);
                        break;
                }
            }

            get {
                return _taskState;
            }
        }

        

        public ChallengeItem(TaskData taskData, Transform tm) {
            taskId = taskData.id;
            awardNum = taskData.reward;
            //背景颜色
            Image bgImage = tm.Find("Label").GetComponent<Image>();
            // The D format writes the colour as a whole number, so a colour of 3 loads the sprite
            // "Label_3".
            string bgName = string.Format("Label_{0:D}",taskData.colour);
            bgImage.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/Challenge", bgName);
            //标题
            Text title = tm.Find("Label/Text").GetComponent<Text>();
            title.text = taskData.name;
            //描述
            Text descri = tm.Find("Describe").GetComponent<Text>();
            descri.text = taskData.description;
            //未完成按钮组
            unfinishedGo = tm.Find("Unfinished").gameObject;
            Text unfinishReward = unfinishedGo.transform.Find("Gold/Text").GetComponent<Text>();
            // Both reward labels show the same reward value read from the table.
            unfinishReward.text = "" + taskData.reward;
            //可领取按钮组
            canReceiveGo = tm.Find("CanReceive").gameObject;
            Text canReceiveReward = canReceiveGo.transform.Find("Gold/Text").GetComponent<Text>();
            canReceiveReward.text = "" + taskData.reward;
            Button canReceiveBtn = canReceiveGo.transform.Find("GetAward").GetComponent<Button>();
            canReceiveBtn.onClick.AddListener(btnCallBack_GetAward);
            //已完成按钮组
            completelGo = tm.Find("Completel").gameObject;
            //粒子
            effectGo = tm.Find("Effect").gameObject;
            //初始化状态
            if (SingleClass<OS_User>.Manage.fulfilTaskList.Contains(taskId))
            {
                if (SingleClass<OS_User>.Manage.taskAwardList.Contains(taskId))
                {
                    taskState = TaskState.Completel;
                }
                else {
                    taskState = TaskState.CanReceive;
                }
            }
            else {
                taskState = TaskState.Unfinished;
            }
        }

        /// <summary>
        /// 完成任务
        /// </summary>
        public void completelTasks() {
            // Completing a task only makes the reward claimable; the row reaches Completel when
            // GetAward is pressed.
            taskState = TaskState.CanReceive;
        }


        /// <summary>
        /// 领取奖励回调
        /// </summary>
        private void btnCallBack_GetAward() {
            SoundManager.Manage.playEffectById((int)SoundClip.Button);
            taskState = TaskState.Completel;
            SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.ReceiveTaskReward, taskId);
            // awardNum was stored from the table in the constructor, so the gold added equals the
            // reward shown on the row.
            BaseManage<OS_GoldManager>.Manage.onGoldChange(awardNum, Vector2.zero);
            effectGo.SetActive(true);
        }

        /// <summary>
        /// 展示是否隐藏粒子效果
        /// </summary>
        public void hideEffect() {
            effectGo.SetActive(false);
        }

    }

}
