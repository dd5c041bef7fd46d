/*
 * Runs a one-second coroutine that broadcasts the current time to countdown alarms, one per alarm
 * type. init must run before addAlarmClock, because it creates the clock list and starts the loop.
 * Each AlarmClock subscribes to CompareTime and reports its remaining time as an "hh:mm:ss"
 * string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TimeManager : BaseManage<TimeManager> {
    private float intervalSecond = 1.0f;
    private TimeSpan nowTS;

    private List<AlarmClock> clockList;
    public enum AlarmClockType {
        onlineGift,
        SevenDaysgift,
    }

    public void init() {
        clockList = new List<AlarmClock>();
        StartCoroutine(updateTime());

    }

    /// <summary>
    /// A clock of the same type is re-armed with the new target and callback rather than
    /// duplicated.
    /// </summary>
    public void addAlarmClock (AlarmClockType type, DateTime dt, Action<bool,string> timeAction) {
        AlarmClock ac = clockList.Find((AlarmClock ac1) => {
            return ac1.acType.Equals(type);
        });

        if (ac == null) {
            ac = new AlarmClock(type);
            clockList.Add(ac);
        }

        ac.init(dt, timeAction);
    }
    public void removeAlarmClock () {

    }
    private class AlarmClock {

        public AlarmClockType acType;
        private TimeSpan targetTs;
        private TimeSpan tsSub;
        private Action<bool, string> timeAction;
        private bool isClockIng;

        public AlarmClock (AlarmClockType actype) {
            acType = actype;
            // Subscribing once per clock here means re-arming through init never adds a second
            // listener.
            SingleClass<EventDispatcher>.Manage.AddListener<TimeSpan>(EventKey.CompareTime, compareTime);
        }

        public void init (DateTime tm, Action<bool,string> timeAction) {
            targetTs = new TimeSpan(tm.Ticks);
            this.timeAction = timeAction;
            isClockIng = true;
        }

        private void compareTime (TimeSpan nowTS) {
            if (isClockIng) {
                tsSub = targetTs.Subtract(nowTS);
                // A target already in the past clamps to zero, so the callback reports finished on
                // the next tick.
                int diffTime = Mathf.Max(0, (int)tsSub.TotalSeconds);
                // Formatted from the clamped difference, with whole days counted in the hours.
                TimeSpan shownTs = TimeSpan.FromSeconds(diffTime);
                // Example: 90061 seconds left gives 25 hours, 1 minute and 1 second, shown as
                // "25:01:01".
                string hhmmss = string.Format("{0:s}:{1:s}:{2:s}", ((int)shownTs.TotalHours).ToString().PadLeft(2, '0'), shownTs.Minutes.ToString().PadLeft(2, '0'), shownTs.Seconds.ToString().PadLeft(2, '0'));
                if (timeAction != null) {
                    timeAction(diffTime <= 0, hhmmss);
                }

                // After reporting true once, the clock stays silent until init re-arms it.
                if (diffTime <= 0) {
                    isClockIng = false;
                }
            }
        }

    }

    private IEnumerator updateTime () {
        while (true) {
            // The day check runs before alarms are compared on each tick.
            checkDate();
            nowTS = new TimeSpan(DateTime.Now.Ticks);
            SingleClass<EventDispatcher>.Manage.Dispatch<TimeSpan>(EventKey.CompareTime, nowTS);
            yield return new WaitForSeconds(intervalSecond);
        }

    }

    private void checkDate () {
        // Only the day of year is compared, and NewDayHasCome is dispatched on every tick while
        // the two values differ.
        if (!DateTime.Now.DayOfYear.Equals(SingleClass<OS_User>.Manage.gameDayOfYear)) {
            SingleClass<EventDispatcher>.Manage.Dispatch<int>(EventKey.NewDayHasCome, DateTime.Now.DayOfYear);
        }
    }

}
