// Stand-in for the AudioController plug-in. There is no sound device: it keeps the music track
// and whether it is paused, and prints each play and stop.
using UnityEngine;

public static class AudioController
{
	static string music;
	static bool paused;

	public static void Play(string audioID, Transform parent) => Debug.Log("sound " + audioID);

	public static void Stop(string audioID)
	{
		if (audioID == music)
			music = null;
		Debug.Log("sound stops " + audioID);
	}

	public static void PlayMusic(string audioID, Transform parent, float volume, float delay, float startTime)
	{
		music = audioID;
		paused = false;
		Debug.Log("music " + audioID);
	}

	public static void StopMusic(float fadeOut)
	{
		Debug.Log("music stops " + music);
		music = null;
	}

	public static void PauseMusic(float fadeOut)
	{
		paused = true;
		Debug.Log("music pauses " + music);
	}

	public static void UnpauseMusic(float fadeIn)
	{
		paused = false;
		Debug.Log("music resumes " + music);
	}

	public static bool IsPlaying(string audioID) => audioID == music && !paused;
}
