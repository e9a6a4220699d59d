/*
 * Stores the sound setting, the highest cleared stage, the gold total and the time when the video
 * ad next becomes available, each under its own ES2 key. Each getter returns a default when its
 * key is absent.
 */
using UnityEngine;
using System;

public class jUserData : MonoSingleton<jUserData> {

    const string USER_DATA_SOUND = "USER_DATA_SOUND";
    const string USER_DATA_STAGE = "USER_DATA_STAGE";
    const string USER_DATA_GOLD = "USER_DATA_GOLD";
    const string VIDEO_ADS_TIME = "VIDEO_ADS_TIME";

    public void setUseSound(bool isUse)
    {
        ES2.Save(isUse, USER_DATA_SOUND);
    }

    public bool getUseSound()
    {
        if(!ES2.Exists(USER_DATA_SOUND))
        {
            return true;
        }

        return ES2.Load<bool>(USER_DATA_SOUND);
    }

    public void setStageClear(int cleared)
    {
        ES2.Save(cleared, USER_DATA_STAGE);
    }

    public int getStageClear()
    {
        int stage = 0;

        if (ES2.Exists(USER_DATA_STAGE))
        {
            stage = ES2.Load<int>(USER_DATA_STAGE);
        }

        return stage;
    }

    public void setGold(int gold)
    {
        ES2.Save(gold, USER_DATA_GOLD);
    }

    /// <summary>
    /// On the first read the starting 50 gold is saved and returned. A first addGold(10) therefore
    /// stores 60.
    /// </summary>
    public int getGold()
    {
        if (!ES2.Exists(USER_DATA_GOLD))
        {
            setGold(50);
            return 50;
        }

        return ES2.Load<int>(USER_DATA_GOLD);
    }

    public void addGold(int add)
    {
        int gold = getGold();

        gold += add;

        setGold(gold);
    }

    /// <summary>
    /// With nothing stored, the ad counts as available now, so the button opens unlocked.
    /// </summary>
    public DateTime getVideoAdsTime()
    {
        if (!ES2.Exists(VIDEO_ADS_TIME))
        {
            return DateTime.Now;
        }

        return ES2.Load<DateTime>(VIDEO_ADS_TIME);
    }

    public void setVideoAdsTime()
    {
        // This stores the end of the cooldown, not the moment the ad was watched. With the
        // 60-second duration that is now plus one minute.
        ES2.Save(DateTime.Now.AddSeconds(jUserDefine.USERVALUE_VIDEOADS_DURATION), VIDEO_ADS_TIME);
    }
}
