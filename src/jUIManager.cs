/*
 * Switches the front end between three panels (main menu, stage select and game), keeping exactly
 * one of them active and recording which in currentScene. Start loads the saved sound setting,
 * waits for the game manager to initialise and then opens the main panel. initStage builds the
 * stage-select buttons at runtime and wires each one to clickedButton_Stage with that button as
 * its argument. refreshStage then unlocks buttons from the saved clear count. Escape or Backspace
 * steps back from Game to Stage to Main, and from Main it hands over to the native quit prompt.
 */
using UnityEngine;
using System.Collections;

public class jUIManager : MonoSingleton<jUIManager>
{
    public enum SceneList
    {
        Scene_None,
        Scene_Main,
        Scene_Stage,
        Scene_Game
    }

    public GameObject object_Main;
    public GameObject object_Stage;
    public GameObject object_Game;
    public SceneList currentScene;
    public UIButton button_Sound;
    public UISprite sprite_Sound;

    public UIGrid grid_Stage;

    private jStageButton[] stageButtons;

    public UILabel label_Gold;

    /// <summary>
    /// The order matters here: USE_SOUND must be loaded before refreshSoundButton reads it.
    /// READY_SOUND is set only after initGame has run to completion, and the main BGM starts after
    /// that.
    /// </summary>
    IEnumerator Start()
    {

        jNativeManager.instance.initBannerAd_Adfit("YOUR_ADFIT_UNIT_ID");

        jUserDefine.USE_SOUND = jUserData.instance.getUseSound();

        refreshSoundButton();

        yield return new WaitForEndOfFrame();

        yield return StartCoroutine(jGameManager.instance.initGame());

        jUserDefine.READY_SOUND = true;

		refreshGold ();

        jSoundManager.instance.playBGM("main");

        showScene(SceneList.Scene_Main);
    }

    void Update()
    {
        InputBackPress();
    }

    private void InputBackPress()
    {
        // Backspace is handled the same as Escape, which Unity also reports for the Android back
        // key.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
        {
            goBack();
        }
    }

    public void goBack()
    {
        // Scene_None matches no branch, so going back from it does nothing.
        if (currentScene == SceneList.Scene_Game)
        {
            showScene(SceneList.Scene_Stage);
        }
        else if (currentScene == SceneList.Scene_Stage)
        {
            showScene(SceneList.Scene_Main);
        }
        else if (currentScene == SceneList.Scene_Main)
        {
            jNativeManager.instance.showMoreAppWithQuitButton();
        }
    }

    public void showScene(SceneList scene)
    {
        switch (scene)
        {
            case SceneList.Scene_Main:
                object_Main.SetActive(true);
                object_Stage.SetActive(false);
                object_Game.SetActive(false);
                break;
            case SceneList.Scene_Stage:
                object_Main.SetActive(false);
                object_Stage.SetActive(true);
                object_Game.SetActive(false);
                break;
            case SceneList.Scene_Game:
                object_Main.SetActive(false);
                object_Stage.SetActive(false);
                object_Game.SetActive(true);
                break;
            // Scene_None leaves every panel as it is, but currentScene is still set to it below.
            default:
                break;
        }
        currentScene = scene;
    }

    void refreshSoundButton()
    {
        if (jUserDefine.USE_SOUND)
        {
            // The button's normal sprite and the sprite itself are set together so both show the
            // same icon.
            button_Sound.normalSprite = "btn_volume";
            sprite_Sound.spriteName = "btn_volume";
        }
        else
        {
            button_Sound.normalSprite = "btn_mute";
            sprite_Sound.spriteName = "btn_mute";
        }
    }

    public void clickedButton_Start()
    {
        jSoundManager.playSFX("button");
        showScene(SceneList.Scene_Stage);
    }

    /// <summary>
    /// Toggles the sound setting. The button click effect plays only when sound is being turned on,
    /// and the new value is saved after the icon has been refreshed.
    /// </summary>
    public void clickedButton_Sound()
    {
        if (jUserDefine.USE_SOUND)
        {
            jUserDefine.USE_SOUND = false;

            jSoundManager.instance.stopBGM(0f);
        }
        else
        {
            jUserDefine.USE_SOUND = true;

            jSoundManager.playSFX("button");

            jSoundManager.instance.playBGM("main");
        }

        refreshSoundButton();
        
		jUserData.instance.setUseSound (jUserDefine.USE_SOUND);
    }

    public void clickedButton_Privacy()
    {
        jSoundManager.playSFX("button");

        jNativeManager.instance.openPrivacyPolicy();
    }

    public void refreshStage()
    {
        int clear = jUserData.instance.getStageClear();

        // stageButtons is null until createStage has run, so this must not be called before
        // initStage.
        for(int i=0;i<stageButtons.Length;i++)
        {
            // The cleared stages plus the next one are enabled. For example, clear = 3 enables
            // indices 0 to 3 (stages 1 to 4), and clear = 0 enables only stage 1.
            if(i < (clear+1))
            {
                stageButtons[i].setButton(true);
            }
            else
            {
                stageButtons[i].setButton(false);
            }
        }
    }

    public void initStage(int count)
    {
        StartCoroutine(createStage(count));
    }

    IEnumerator createStage(int stageCount)
    {
        stageButtons = new jStageButton[stageCount];
        GameObject stageButtonPrefab = Resources.Load("Prefab/StageButton") as GameObject;
        // A single delegate bound by method name is reused for every button. Its first parameter
        // is replaced with the current button before each Add.
        EventDelegate stageButtonDelegate = new EventDelegate(this, "clickedButton_Stage");

        for (int i = 0; i < stageCount; i++)
        {
            GameObject tempObject = GameObject.Instantiate(stageButtonPrefab);

            tempObject.transform.SetParent(grid_Stage.transform);

            // SetParent keeps the world transform by default, which rescales the child under the
            // grid, so the local scale is reset to one.
            tempObject.transform.localScale = Vector3.one;

            // The two-digit padding gives names such as Button_Stage_09 for i = 8.
            tempObject.name = "Button_Stage_" + (i + 1).ToString("00");

            jStageButton tempButton = tempObject.GetComponent<jStageButton>();

            tempButton.label_Number.text = (i + 1).ToString();
            // The index is 1-based and is later copied into jUserDefine.currentQuestionIndex.
            tempButton.buttonIndex = (i + 1);

            EventDelegate.Parameter tempPara = new EventDelegate.Parameter();
            tempPara.obj = tempButton;
            tempPara.expectedType = typeof(jStageButton);
            stageButtonDelegate.parameters[0] = tempPara;

            EventDelegate.Add(tempButton.button_Stage.onClick, stageButtonDelegate);

            stageButtons[i] = tempButton;
        }

        // The grid is repositioned only after all the buttons exist. refreshStage runs last, when
        // every slot of stageButtons has been filled.
        yield return new WaitForEndOfFrame();

        grid_Stage.repositionNow = true;

        yield return new WaitForEndOfFrame();

        refreshStage();

    }

    /// <summary>
    /// This is reached through the EventDelegate built in createStage, which passes the pressed
    /// button. The question index and the game panel are set before setQuestion is called.
    /// </summary>
    void clickedButton_Stage(jStageButton button)
    {
        jSoundManager.playSFX("stageclick");

        jUserDefine.currentQuestionIndex = button.buttonIndex;

        showScene(SceneList.Scene_Game);

        jGameManager.instance.setQuestion();
    }

    public void refreshGold()
    {
        int gold = jUserData.instance.getGold();

        // N0 adds group separators and drops decimals, so 12345 shows as 12,345 under a
        // comma-grouping culture.
        label_Gold.text = gold.ToString("N0");
    }
}
