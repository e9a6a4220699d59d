/*
 * Static values shared across managers: the 1-based question index, the sound flags and the video
 * ad cooldown in seconds.
 */
using UnityEngine;

public class jUserDefine {

    public static int currentQuestionIndex = 1;

    public static bool USE_SOUND = true;

    public static bool READY_SOUND = false;

    public static double USERVALUE_VIDEOADS_DURATION = 60.0f;
}
