/*
 * Tracks unfinished tasks from the task table and provides a banner panel for showing a finished
 * one. The constructor keeps the task ids the user has not fulfilled. checkTask tests each kept
 * task against progress values indexed by task type. completionTheTask dispatches and reports
 * every task that was met, drops it from the list, and then invokes the callback. TaskPanel slides
 * a banner in from x -800 to 0 over 0.5 s, grants the reward gold, waits 1 s, slides the banner
 * out to x 800 over 0.2 s, hides it and calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>系统任务控制器UI</summary>
public class TaskPanel : MonoBehaviour {

    GameObject content;
    RectTransform challengeRtm;
    Text currentId,currentIntro;
    /// <summary>初始化脚本</summary>
    public void init() {
        content = transform.Find("Content").gameObject;
        // The cast yields null if the child is not a RectTransform.
        challengeRtm = transform.Find("Content/Challenge") as RectTransform;
        currentId = content.transform.Find("Challenge/Id/Text").GetComponent<Text>();
        currentIntro = content.transform.Find("Challenge/Intro").GetComponent<Text>();
    }
    /// <summary>显示完成任务</summary>
    public void showChallenge(TaskData data, System.Action endCallBack)
    {
        currentId.text = data.id + "";
        currentIntro.text = data.description;
        StartCoroutine(doMove(data.reward,endCallBack));
    }

    private IEnumerator doMove(int goldNum, System.Action endCallBack) {
        content.SetActive(true);
        float dur = 0;
        float time = 0.5f;
        // Only x is animated, and y stays at the banner's current height.
        Vector3 startPos = new Vector3(-800, challengeRtm.anchoredPosition.y, 0);
        Vector3 endPos = new Vector3(0, challengeRtm.anchoredPosition.y, 0);
        while (dur <= time) {
            dur += Time.deltaTime;
            // Vector3.Lerp clamps t to 1, so the frame that pushes dur past time places the banner
            // exactly at endPos.
            challengeRtm.anchoredPosition = Vector3.Lerp(startPos, endPos, dur / time);
            yield return new WaitForEndOfFrame();
        }
        // Gold is granted only once the banner has fully arrived.
        BaseManage<OS_GoldManager>.Manage.onGoldChange(goldNum, Vector2.zero);
        yield return new WaitForSeconds(1f);
        dur = 0;
        time = 0.2f;
        // The slide out starts from wherever the slide in finished.
        startPos = challengeRtm.anchoredPosition;
        endPos = new Vector3(800, challengeRtm.anchoredPosition.y, 0);
        while (dur <= time){
            dur += Time.deltaTime;
            challengeRtm.anchoredPosition = Vector3.Lerp(startPos, endPos, dur/time);
            yield return new WaitForEndOfFrame();
        }
        content.SetActive(false);
        if (endCallBack != null) {
            endCallBack.Invoke();
        }
    }
}

/// <summary>系统任务管理器</summary>
public class OS_TaskManager : SingleClass<OS_TaskManager> {
    TaskPanel _taskPanel;
    TaskPanel taskPanel {
        get {
            if (_taskPanel == null)
            {
                // The panel is created once on first use. Passing false to SetParent keeps its
                // local layout under the battle canvas.
                var taskAsset = ResourcesManage.Manage.loadAsset<GameObject>("Other", "TaskManager");
                taskAsset = GameObject.Instantiate(taskAsset);
                taskAsset.transform.SetParent(OS_SceneObject.Manage.GameBattle, false);
                _taskPanel = taskAsset.AddComponent<TaskPanel>();
                _taskPanel.init();
            }
            return _taskPanel;
        }
    }
    List<TaskData> taskList;

    public OS_TaskManager()
    {
        taskList = new List<TaskData>();
        //读取任务列表
        for (int i = 1; i <= DataManage.Manage.getTable<TaskData>().table.Count; i++)
        {
            var isFulfilled = SingleClass<OS_User>.Manage.fulfilTaskList.Contains(i);
            if (!isFulfilled)//任务没完成
            {
                TaskData data = DataManage.Manage.getTable<TaskData>().getData(i);
                taskList.Add(data);
            }
        }
    }

    /// <summary>检查是否完成新手任务</summary>
    public void checkTask(float[] valueAry,Action callBack) {
        Queue<TaskData> tempTasks = new Queue<TaskData>();
        for (int i = 0; i < taskList.Count; i++) {
            TaskData data = taskList[i];
            // valueAry needs an entry for each task type, or indexing throws. For example, a task
            // with number 5 is met when valueAry[type] is 7.
            if (data.number <= valueAry[data.type]) {
                tempTasks.Enqueue(data);
            }
        }
        completionTheTask(tempTasks, callBack);
    }

    /// <summary>完成任务[处理完成的任务]</summary>
    private void completionTheTask(Queue<TaskData> taskQueue,Action callBack) {
        // Handles one task per recursive call, so three met tasks go three calls deep. An empty
        // queue goes straight to the callback.
        if (taskQueue.Count > 0)
        {
            var data = taskQueue.Dequeue();
             //保存完成的任务信息
                SingleClass<EventDispatcher>.Manage.Dispatch<int>(EventKey.FulfilTheNewTask, data.id);
                //任务完成GA统计
                GA_Ctrl.Task_Complete(data.id);
                if (taskList.Contains(data))//如果存在任务
                {
                    // Removing the task keeps later checks from completing it again.
                    taskList.Remove(data);
                }
                completionTheTask(taskQueue,callBack);
        }
        else if (callBack != null) {
            callBack.Invoke();
        }
    }
}
