/*
 * Routes game audio through AudioController. Effects and music start only when both
 * jUserDefine.READY_SOUND and USE_SOUND are true.
 */
using UnityEngine;

public class jSoundManager : MonoSingleton<jSoundManager>
{
    //===================================================================================
    //사운드 재생
    //===================================================================================
    //효과음
    public static void playSFX(string sfxName = "button")
    {
        // Static, so callers need no instance. The effect plays at the singleton's transform.
        if(jUserDefine.READY_SOUND == false)
            return;

        if(jUserDefine.USE_SOUND == false)
            return;

        AudioController.Play(sfxName, jSoundManager.instance.transform);
    }
    public static void stopSFX(string sfxName)
    {
        if(jUserDefine.READY_SOUND == false)
            return;

        if(jUserDefine.USE_SOUND == false)
            return;

        AudioController.Stop(sfxName);
    }
    
    //배경음
    public void playBGM(string bgmName)
    {
        if(jUserDefine.READY_SOUND == false)
            return;

        if(jUserDefine.USE_SOUND == false)
            return;

        // Skips when the track is already playing, so calling this again does not restart it.
        if(!AudioController.IsPlaying(bgmName))
        {
            AudioController.PlayMusic(bgmName, this.transform, 1f, 0f, 0f);
        }
    }
    public void stopBGM(float fadeOut = 0f)
    {
        // Stopping, pausing and resuming music check only READY_SOUND, so they still work after
        // USE_SOUND is turned off.
        if(jUserDefine.READY_SOUND == false)
            return;

        AudioController.StopMusic(fadeOut);
    }
    public void pauseBGM()
    {
        if(jUserDefine.READY_SOUND == false)
            return;

        AudioController.PauseMusic(0f);
    }
    public void resumeBGM()
    {
        if(jUserDefine.READY_SOUND == false)
            return;

        AudioController.UnpauseMusic(0f);
    }
}
