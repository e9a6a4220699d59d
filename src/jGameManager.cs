/*
 * Runs one play session of a letter-guessing quiz. initGame loads the question list and wires the
 * keypad, then setQuestion shows the picture for jUserDefine.currentQuestionIndex, builds one
 * answer slot per answer character and labels the keys. Keypad and slot clicks move letters
 * between keys and slots through 1-based indexes stored on both sides, and filling the final empty
 * slot triggers checkAnswer. A correct answer records progress, plays the reveal and moves to the
 * next question or back to the stage screen; a wrong one empties the last slot. Hints cost gold,
 * and a finished rewarded video adds gold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.Advertisements;

public class jGameManager : MonoSingleton<jGameManager>
{
	//===================================================================================
	//변수들 정의
	//===================================================================================
	private List<QuestionData> questionData;
	public UILabel label_Stage;
	public UISprite sprite_Question;
    private Animation animation_Question;
	public jKeypadButton[] keypadButtons;
	/// <summary>
	/// Replaced by playSetQuestion with new slots, one per answer character, in left-to-right
	/// order.
	/// </summary>
	public jAnswerButton[] answerButtons;
	public Transform transformAnswer;
	public GameObject object_Success;
	public GameObject object_Fail;

	public GameObject object_Hint;
	public UILabel label_HintTitle;
	public UILabel label_Hint;

	/// <summary>
	/// The question being played; set by playSetQuestion and read by checkAnswer and the hint
	/// handler.
	/// </summary>
	private QuestionData currentData;
	/// <summary>
	/// The next hint to buy: 1 to 3 select hint1 to hint3, and 4 means all three are bought. It is
	/// reset to 1 for each question.
	/// </summary>
	private int currentHintIndex = 1;

	public jVideoAdsButton videoButton;

	//===================================================================================
	//각종 함수들 정의
	//===================================================================================
	#region 각종 함수들 정의
	//===================================================================================
	//초기화
	//===================================================================================
	public IEnumerator initGame()
	{
		//data 셋팅
		this.questionData = XmlParser.Read<QuestionData>("QuestionList", false, false);
		yield return new WaitForEndOfFrame();
		
		//버튼 셋팅
		EventDelegate keypadButtonDelegate = new EventDelegate(this, "clickedButton_Keypad");
        // Keys get 1-based indexes so that 0 can mean "no key" in a slot's usingIndex. One
        // EventDelegate is reused, and its single parameter is set to the current key just before
        // it is added to that key's onClick.
        for (int i = 0; i < keypadButtons.Length; i++)
        {
            keypadButtons[i].buttonIndex = i + 1;
            EventDelegate.Parameter parameter = new EventDelegate.Parameter();
            parameter.obj = keypadButtons[i];
            parameter.expectedType = typeof(jKeypadButton);
            keypadButtonDelegate.parameters[0] = parameter;
            EventDelegate.Add(keypadButtons[i].button_Keypad.onClick, keypadButtonDelegate);
        }
		yield return new WaitForEndOfFrame();
        
		//유아이 매니저 셋팅
		jUIManager.instance.initStage(this.questionData.Count);

		// This is cached only after the rest of setup; playSetQuestion skips the animation while
		// it is null.
		this.animation_Question = this.sprite_Question.GetComponent<Animation>();
	}

	//===================================================================================
	//문제세팅
	//===================================================================================
	public void setQuestion()
	{
        // Runs as a coroutine because clearing the old slots needs a frame to pass. initGame must
        // have finished first, so that questionData is loaded.
        this.StartCoroutine(this.playSetQuestion());
	}
	private IEnumerator playSetQuestion()
	{
		//데이터 셋팅
        this.currentData = this.questionData[jUserDefine.currentQuestionIndex - 1];
        currentHintIndex = 1;
		this.sprite_Question.spriteName = string.Format("Q_{0}", this.currentData.index);
		this.sprite_Question.MakePixelPerfect();
        if (this.animation_Question != null)
            this.animation_Question.Play();

		//라벨 셋팅
		this.label_Stage.text = string.Format("Stage {0}", this.currentData.index);

        //기존 정답 버튼 비우기
		if (this.transformAnswer.childCount > 0)
		{
			foreach (Transform child in transformAnswer)
				GameObject.Destroy(child.gameObject);
			// Destroy is deferred, so this wait lets the old slots go before the new ones are
			// created.
			yield return new WaitForEndOfFrame();
		}

        //당므 문제 글자수로 정답 버튼 생성.
		string currentAnswer = this.currentData.answer;
		// For a four-character answer, four slots named AnswerButton_01 to AnswerButton_04 are
		// created under transformAnswer, each given unit scale after reparenting.
		this.answerButtons = new jAnswerButton[currentAnswer.Length];
		GameObject answerButtonPrefab = Resources.Load("Prefab/AnswerButton") as GameObject;
		EventDelegate answerButtonDelegate = new EventDelegate(this, "clickedButton_Answer");
		for (int i = 0; i < currentAnswer.Length; i++)
		{
			GameObject newAnswerButton = GameObject.Instantiate(answerButtonPrefab);
			newAnswerButton.transform.SetParent(this.transformAnswer);
			newAnswerButton.transform.localScale = Vector3.one;
			newAnswerButton.name = string.Format("AnswerButton_{0:00}", i + 1);
            jAnswerButton answerButton = newAnswerButton.GetComponent<jAnswerButton>();
			this.answerButtons[i] = answerButton;
            EventDelegate.Parameter parameter = new EventDelegate.Parameter();
            parameter.obj = answerButton;
            parameter.expectedType = typeof(jAnswerButton);
            // As with the keypad, the shared delegate's parameter is pointed at this slot right
            // before it is added to the slot's onClick.
            answerButtonDelegate.parameters[0] = parameter;
            EventDelegate.Add(answerButton.button_Answer.onClick, answerButtonDelegate);
		}
		yield return new WaitForEndOfFrame();

        //정답 버튼 정렬
		this.transformAnswer.GetComponent<UIGrid>().repositionNow = true;

        //키패드 글자 셋팅
		for (int i = 0; i < this.currentData.keypad.Length; i++)
		{
            // Each keypad character goes to the key at the same position. setRestore clears any
            // pressed look left over from the previous question.
            this.keypadButtons[i].setCharacter(this.currentData.keypad.Substring(i, 1));
			this.keypadButtons[i].setRestore();
		}
	}

	//===================================================================================
	//버튼 이벤트
	//===================================================================================
	#region 버튼 이벤트 함수들 정의
	public void clickedButton_Answer(jAnswerButton button)
	{
		// An empty slot has usingIndex 0, which would index keypadButtons[-1], so such clicks are
		// ignored.
		if (!button.isUsing)
			return;

        jSoundManager.playSFX("button");

        // usingIndex holds the key's 1-based buttonIndex, so the key that supplied this letter is
        // freed before the slot is emptied.
        this.keypadButtons[button.usingIndex - 1].setRestore();

        button.removeCharacter();			
	}

	public void clickedButton_Keypad(jKeypadButton button)
	{
        jSoundManager.playSFX("button");

		// A pressed key's usingIndex is the slot it filled, so clicking the key again takes the
		// letter back out of that slot.
		if (button.isUsing)
		{
			this.answerButtons[button.usingIndex - 1].removeCharacter();
			button.setRestore();
		}
		else
		{
			// The letter goes into the leftmost empty slot. answerIndex stays 0 if every slot is
			// already full, and then the key is left free.
			int answerIndex = 0;
			for (int i = 0; i < this.answerButtons.Length; i++)
			{
				if (!this.answerButtons[i].isUsing)
				{
					// Example: in a four-letter answer with the first two slots filled, i is 2, so
					// the letter lands in the third slot and the key records 3.
					answerIndex = i + 1;
					this.answerButtons[i].setCharacter(button.buttonChar, button.buttonIndex);
					break;
				}
			}
			if (answerIndex == 0)
				return;
			button.setPressed(answerIndex);

			// The answer is checked only once every slot holds a letter, which happens on the
			// click that fills the final empty slot.
			bool isAllUsing = true;
			for (int i = 0; i < this.answerButtons.Length; i++)
			{
				if (!this.answerButtons[i].isUsing)
				{
					isAllUsing = false;
					break;
				}
			}
			if (isAllUsing)
			{
				//정답 채크
				this.checkAnswer();
			}
		}
	}
    #endregion

	//===================================================================================
	//정답 채크
	//===================================================================================
	private void checkAnswer()
	{
		// Slot letters are joined in slot order and compared with the answer ordinally and
		// case-sensitively; for example, slots A, B, C give "ABC".
		string tempAnswer = string.Empty;
		for (int i = 0; i < this.answerButtons.Length; i++)
		{
			tempAnswer += this.answerButtons[i].buttonChar;
		}

		if (this.currentData.answer.Equals(tempAnswer))
		{
            // These coroutines are started by method name, so renaming stageSuccess or stageFail
            // breaks this call without a compile error.
            this.StartCoroutine("stageSuccess");
		}
		else
		{
            this.StartCoroutine("stageFail");
		}
	}

    private IEnumerator stageSuccess()
	{
        //게임 데이터 인덱스
        int stageCleared = jUserData.instance.getStageClear();
        // Saved progress only ever rises, so replaying an earlier stage leaves a higher cleared
        // stage untouched.
        if (jUserDefine.currentQuestionIndex > stageCleared)
        {
            jUserData.instance.setStageClear(jUserDefine.currentQuestionIndex);
        }

        //인게임 화면 성공 연출.
        jUIManager.instance.refreshStage();
        this.animation_Question.Play("QuestionImageRotation1");
        // Waits out the first rotation clip, then swaps in the answer image. The success overlay
        // appears after 0.4 s and stays for 2.6 s.
        yield return new WaitForSeconds(this.animation_Question.GetClip("QuestionImageRotation1").length);
        jSoundManager.playSFX("success");
        this.sprite_Question.spriteName = string.Format("A_{0}", jUserDefine.currentQuestionIndex);
        this.sprite_Question.MakePixelPerfect();
        this.animation_Question.Play("QuestionImageRotation2");
        yield return new WaitForSeconds(0.4f);
        this.object_Success.SetActive(true);
        yield return new WaitForSeconds(2.6f);
        this.object_Success.SetActive(false);

        //다음 단계 진행
        jUserDefine.currentQuestionIndex++;
        // The index was just advanced, so passing the question count means the last question was
        // solved.
        if (jUserDefine.currentQuestionIndex > this.questionData.Count)
        {
            //모든 문제를 맞춘 경우
            jUIManager.instance.showScene(jUIManager.SceneList.Scene_Stage);
        }
        else
        {
            setQuestion();

            //전면 광고 호출
            int rand = Random.Range(0, 100);
            // Integer Random.Range excludes 100, so values 0 to 19 give a 20% chance of an
            // interstitial ad after the next question starts.
            if (rand < 20)
                jNativeManager.instance.showMiddleAd_Admob("ADMOB_INTERSTITIAL_AD_UNIT_ID");
        }
	}


	private IEnumerator stageFail()
	{
        jSoundManager.playSFX("fail");
		this.object_Fail.SetActive(true);
        yield return new WaitForSeconds(2f);
        // After the fail overlay has shown for 2 s, only the last slot is emptied and its key
        // restored, so the other letters stay for the next try. This call also plays the button
        // sound.
        this.clickedButton_Answer(this.answerButtons[this.answerButtons.Length - 1]);
        this.object_Fail.SetActive(false);
	}

	//===================================================================================
	//힌트
	//===================================================================================
	public void clickedButton_Hint()
	{
        // Once all three hints are bought, the third hint is shown again for free and without a
        // sound.
        if (currentHintIndex == 4)
        {
            this.label_Hint.text = this.currentData.hint3;
            this.object_Hint.SetActive(true);
            return;
        }
		
        jSoundManager.playSFX("button");

        int gold = jUserData.instance.getGold();
		// Each of the three hints costs 10 gold, taken before the hint is shown. With less than 10
		// gold, only a toast is shown.
		if (gold >= 10)
		{
			jUserData.instance.addGold(-10);	
			
			if (this.currentHintIndex == 1)
			{
				this.label_Hint.text = this.currentData.hint1;
				this.currentHintIndex = 2;
				this.object_Hint.SetActive(true);
			}
			else if (this.currentHintIndex == 2)
			{
				this.label_Hint.text = this.currentData.hint2;
				this.currentHintIndex = 3;
				this.object_Hint.SetActive(true);
			}
			else if (this.currentHintIndex == 3)
			{
				this.label_Hint.text = this.currentData.hint3;
				this.object_Hint.SetActive(true);
                currentHintIndex = 4;
			}	
            jUIManager.instance.refreshGold();
		}
		else
		{
			jNativeManager.instance.showToast("골드가 부족합니다.");
		}
	}
	public void clickedButton_HintClose()
	{
        jSoundManager.playSFX("button");
		this.object_Hint.SetActive(false);
	}

	//===================================================================================
	//앱월 호출
	//===================================================================================
	public void clickedButton_FreeCharge()
	{
        jNativeManager.instance.showTNKList("무료충전소");
	}

    //===================================================================================
    //동영상 광고
    //===================================================================================
    public void clickedButton_VideoAd()
    {
        jSoundManager.playSFX("button");
        this.ShowRewardedAd();
    }
    public void ShowRewardedAd()
    {
        // The "rewardedVideo" placement is shown only when it is ready; otherwise the call only
        // logs, and no reward is given.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view pays: it records the watch time, adds 50 gold, and refreshes
            // the gold label and the video button. Skipped and failed views give nothing.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                jUserData.instance.setVideoAdsTime();
                jUserData.instance.addGold(50);
                jUIManager.instance.refreshGold();
                //리필 버튼 상태 갱신하기
                this.videoButton.refreshButton();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
	#endregion
}
