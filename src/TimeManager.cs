/*
 * Keeps a game clock in whole seconds. Awake starts it from the last saved time, Update advances
 * it by one each real second and raises Timer, and Sync replaces it with a value read from a time
 * server at start and on each resume. Sync runs the one-shot afterSync handlers on the first
 * success and the afterEverySync handlers on every success, and seeds the bonus and event
 * timestamps in UserDataManager. The static helpers format a second count either as a duration or
 * as a date counted from 1970.
 */
using System;
using UnityEngine;
using System.Collections;

public class TimeManager : MonoBehaviour {
    public static TimeManager Instance { get; private set; }

    public string timeServer = "http://time-server.example";

    /// <summary>
    /// IsBonus and IsEvent compare the seconds elapsed since their stored timestamps against these
    /// intervals.
    /// </summary>
    public static int BonusInterval = 1000000;

    public static int EventInterval = 1000000;

    public delegate void EventHandler(long time);

    /// <summary>
    /// Handlers receive CurrentTime once per tick of Update; a null handler is ignored.
    /// </summary>
    public void AddTimerHandler(EventHandler timer) {
        if (timer != null) {
            Timer += timer;
        }
    }

    public void RemoveTimerHandler(EventHandler timer) {
        if (timer != null) {
            Timer -= timer;
        }
    }
    
    private event EventHandler Timer;

    private event EventHandler afterSync;

    private event EventHandler afterEverySync;

    public bool IsSynced { get; private set; }

    public void AfterSync(EventHandler sync) {
        // Once synced, the handler runs at once with the current time and is not stored; before
        // that, it waits for the first successful Sync.
        if (IsSynced) {
            sync(CurrentTime);
        } else {
            afterSync += sync;
        }
    }

    public void AfterEverySync(EventHandler sync) {
        afterEverySync += sync;
    }

    public static long CurrentTime { get; private set; }

    public static long PausedTime { get; private set; }

    /// <summary>
    /// This uses &gt;=, so a difference of exactly BonusInterval already counts; IsEvent uses a
    /// strict &gt;.
    /// </summary>
    public static bool IsBonus { get { return (CurrentTime - UserDataManager.BonusTime) >= BonusInterval; } }

    public static bool IsEvent { get { return (CurrentTime - UserDataManager.EventTime) > EventInterval; } }

    private float delay = 0f;

    public enum TimeFormat {
        HM, HMS, Date, DateTime
    }
    
    void Awake() {
        Instance = this;
        IsSynced = false;
        CurrentTime = UserDataManager.LastPlayedTime;
    }

    void Start()
    {
        SyncTime();
    }

	void Update () {
        // Adding 1 to delay instead of resetting it keeps the leftover fraction, so ticks average
        // one per second. A frame longer than a second is made up over the following frames, at
        // one tick per frame.
        delay -= Time.deltaTime;
        if (delay <= 0f) {
            CurrentTime++;
            // The saved time follows every tick, so Awake can resume from it after a restart.
            UserDataManager.LastPlayedTime = CurrentTime;
            delay += 1f;

            if (Timer != null) {
                Timer(CurrentTime);
            }
            
            UserDataManager.PlayTime++;
            AppData.UpdatePlayTime151026++;
        }
	}

    public void OnApplicationPause(bool paused) {
        if (paused) {
            // PausedTime records the clock at pause, and resuming triggers a fresh Sync to correct
            // the time.
            PausedTime = CurrentTime;
        } else {
            SyncTime();
        }
    }

    public void SyncTime()
    {
        StartCoroutine(Sync());
    }

    private IEnumerator Sync()
    {
        WWW www = new WWW(timeServer);

        yield return www;

        long time = 0;
        // A response that isn't an integer ends the coroutine without changing the clock or
        // IsSynced, and no handlers run.
        if (!Int64.TryParse(www.text, out time)) {
            yield break;
        }

        CurrentTime = time;
        if (!IsSynced) {
            IsSynced = true;
            if (afterSync != null) {
                afterSync(CurrentTime);
            }
            // afterSync is cleared after firing, so those handlers run once; handlers added later
            // run directly through AfterSync.
            afterSync = null;
        }
        if (afterEverySync != null) {
            afterEverySync(CurrentTime);
        }

        if (UserDataManager.BonusTime == 0) {
            // A zero BonusTime is set one interval back, so IsBonus is true right after the first
            // sync.
            UserDataManager.BonusTime = CurrentTime - BonusInterval;
        }

        if (UserDataManager.EventTime == 0) {
            // A zero EventTime is set a third of the interval back, so IsEvent turns true once
            // more than two thirds of EventInterval has passed.
            UserDataManager.EventTime = CurrentTime - (EventInterval / 3);
        }

        UserDataManager.LastPlayedTime = CurrentTime;

        Debug.Log(www.text);
    }

    public static int GetHour(long time) {
        // This returns total hours, not wrapped at 24: 90000 seconds gives 25.
        return (int)(time / 3600);
    }

    public static int GetMinute(long time, bool over = false) {
        // With over set, this returns total minutes, e.g. 62 for 3725; otherwise it returns the
        // minutes within the hour, 2.
        if (over) {
            return (int)time / 60;
        }
        return (int)((time / 60) % 60);
    }

    public static int GetSecond(long time) {
        return (int)time % 60;
    }

    public static string CurrentTimeString() {
        return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string ToString(long time) {
        return ToString(time, TimeFormat.DateTime);
    }

    public static string ToString(long time, TimeFormat type) {
        return ToString(time, type, false);
    }

    public static string ToString(long time, TimeFormat type, bool local) {
        switch (type) {
            case TimeFormat.HM:
                // HM and HMS treat time as a duration: 3725 formats as 01:02:05 in HMS.
                return string.Format("{0:00}:{1:00}", GetHour(time), GetMinute(time));
            case TimeFormat.HMS:
                return string.Format("{0:00}:{1:00}:{2:00}", GetHour(time), GetMinute(time), GetSecond(time));
            case TimeFormat.Date:
                // Date and DateTime treat time as seconds since the start of 1970, at 10,000,000
                // ticks per second. The result has unspecified kind, which ToLocalTime treats as
                // UTC, so local shifts it by the device's offset.
                System.DateTime t = new System.DateTime(new System.DateTime(1970, 1, 1).Ticks + (time * 10000000));
                if (local) {
                    t = t.ToLocalTime();
                }
                return t.ToString("yyyy-MM-dd");
            case TimeFormat.DateTime:
                System.DateTime t1 = new System.DateTime(new System.DateTime(1970, 1, 1).Ticks + (time * 10000000));
                if (local)
                {
                    t1 = t1.ToLocalTime();
                }
                return t1.ToString("yyyy-MM-dd HH:mm:ss");
            default:
                return time.ToString();
        }
    }

    public static int GetDate(long time, bool local)
    {
        var t = new System.DateTime(new System.DateTime(1970, 1, 1).Ticks + (time * 10000000));
        if (local)
        {
            t = t.ToLocalTime();
        }
        // The date is returned as an eight-digit yyyyMMdd integer.
        return int.Parse(t.ToString("yyyyMMdd"));
    }
}
