/*
 * Covers the video ad button with a blind and a countdown while the cooldown end stored in
 * jUserData is still in the future. OnEnable recomputes the remaining time, FixedUpdate counts it
 * down, and the label is redrawn every 20 fixed steps.
 */
using UnityEngine;
using System;

public class jVideoAdsButton : MonoBehaviour
{
    public GameObject object_Blind;
    public UILabel label_Timer;

    bool useTimer = false;

    float remainingTime = 0;

    int itemDuration;

    int resumeWaitCount = 20;

    public void refreshButton()
    {
        var oldDate = jUserData.instance.getVideoAdsTime();

        var nowDate = DateTime.Now;

        if (oldDate.CompareTo(nowDate) > 0)
        {
            var difTime = oldDate - nowDate;

            remainingTime = (float)difTime.TotalSeconds;

            object_Blind.SetActive(true);
            useTimer = true;
        }
        else
        {
            object_Blind.SetActive(false);
            useTimer = false;
        }
    }

    void OnEnable()
    {
        refreshButton();
    }

    void FixedUpdate()
    {
        if (!useTimer)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
        remainingTime -= Time.deltaTime;

        resumeWaitCount--;

        if (resumeWaitCount == 0)
        {
            // The seconds are truncated first: 75.4 becomes 75 and shows as 01:15. Only the
            // minutes and seconds parts are shown, so any whole hours are not displayed.
            TimeSpan convertTimeSpan = TimeSpan.FromSeconds((int)remainingTime);
            label_Timer.text = string.Format("{0:D2}:{1:D2}", convertTimeSpan.Minutes, convertTimeSpan.Seconds);
            resumeWaitCount = 20;
        }


        if (remainingTime < 0)
        {
            object_Blind.SetActive(false);
            useTimer = false;
        }
    }
}
