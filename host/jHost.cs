// The start: it does Unity's part for the game's scripts. It builds the scene and the prefabs
// that the scripts expect, runs the frames and takes typed commands, one a line.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the program from standard input: builds one of two scenes, then for each line runs a
/// command, advances the simulated frames and prints the visible UI tree.
/// </summary>
public static class jHost
{
	/// <summary>
	/// Printed for an unknown command and for a wait or points argument that is not a number.
	/// </summary>
	const string usage = "commands: tap NAME, escape, backspace, wait SECONDS, popup BUTTON, points N";

	//===================================================================================
	//시작
	//===================================================================================
	public static void Main(string[] args)
	{
		// The argument after --save becomes the save folder. It is set before the scene is built
		// because scripts run Awake during building, and ES2 reads its file from this folder on
		// every call.
		int save = Array.IndexOf(args, "--save");
		if (save >= 0)
			Application.persistentDataPath = args[save + 1];
		if (Array.IndexOf(args, "sample") >= 0)
			buildSample();
		else
			buildGame();
		Console.Write(screen());

		string line;
		// Stops at end of input, or once Application.Quit has set Player.quit, which also cuts
		// short any frames still to run.
		while (!Player.quit && (line = Console.ReadLine()) != null)
		{
			// Only FormatException is caught, which float.Parse and int.Parse throw for a missing
			// or non-numeric argument such as a bare wait; the screen is printed again either way.
			try
			{
				command(line);
			}
			catch (FormatException)
			{
				Console.WriteLine(usage);
			}
			Console.Write(screen());
		}
	}

	//===================================================================================
	//게임 씬
	//===================================================================================
	public static void buildGame()
	{
		// Clears any earlier scene, coroutines, pending destroys, frame count and quit flag, so
		// each build starts from frame zero.
		Player.reset();

		// Each prefab is assembled here and handed to Resources.add, which takes it out of
		// Player.objects: it then gets no frame messages and GameObject.Find cannot see it, while
		// scripts can load it by its path.
		GameObject answerPrefab = new GameObject("AnswerButton");
		jAnswerButton answerButton = answerPrefab.AddComponent<jAnswerButton>();
		answerButton.button_Answer = answerPrefab.AddComponent<UIButton>();
		answerButton.label_Answer = answerPrefab.AddComponent<UILabel>();
		Resources.add("Prefab/AnswerButton", answerPrefab);

		GameObject stagePrefab = new GameObject("StageButton");
		jStageButton stageButton = stagePrefab.AddComponent<jStageButton>();
		stageButton.button_Stage = stagePrefab.AddComponent<UIButton>();
		stageButton.label_Number = stagePrefab.AddComponent<UILabel>();
		// The lock icon is a child, so in an Instantiate copy object_Lock points at the copy's own
		// child rather than the prefab's.
		stageButton.object_Lock = sprite("Lock", stagePrefab, "icon_lock").gameObject;
		Resources.add("Prefab/StageButton", stagePrefab);

		// These objects are active, so AddComponent sends Awake and OnEnable at once, before the
		// fields below are set; Start waits for the first frame, when every field is in place.
		jUIManager ui = new GameObject("UIManager").AddComponent<jUIManager>();
		jGameManager game = new GameObject("GameManager").AddComponent<jGameManager>();
		new GameObject("NativeManager").AddComponent<jNativeManager>();
		// TnkAd.Plugin answers a caller by finding a GameObject with the handler name it passes,
		// so this object's name is what a caller must pass to reach jTnkHandler.
		new GameObject("TNKHandler").AddComponent<jTnkHandler>();

		GameObject root = new GameObject("UIRoot");
		ui.label_Gold = label("Label_Gold", root, string.Empty);

		ui.object_Main = child("Main", root);
		button("Button_Start", ui.object_Main, ui, "clickedButton_Start");
		ui.button_Sound = button("Button_Sound", ui.object_Main, ui, "clickedButton_Sound");
		ui.sprite_Sound = ui.button_Sound.gameObject.AddComponent<UISprite>();
		button("Button_Privacy", ui.object_Main, ui, "clickedButton_Privacy");

		ui.object_Stage = child("Stage", root);
		ui.object_Stage.SetActive(false);
		ui.grid_Stage = child("Grid_Stage", ui.object_Stage).AddComponent<UIGrid>();

		// The game screen is built inactive, so the video button wakes with its fields set.
		GameObject screen = ui.object_Game = child("Game", root);
		screen.SetActive(false);
		game.label_Stage = label("Label_Stage", screen, string.Empty);
		game.sprite_Question = sprite("Sprite_Question", screen, string.Empty);
		Animation animation = game.sprite_Question.gameObject.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = 0.5f }, "QuestionImageRotation1");
		animation.AddClip(new AnimationClip { length = 0.5f }, "QuestionImageRotation2");
		game.transformAnswer = child("Answer", screen).AddComponent<UIGrid>().transform;
		GameObject keypad = child("Keypad", screen);
		// Twelve keys named with two digits from one, Key_01 to Key_12. They get no click target,
		// so a tap on one runs only delegates added later to its onClick.
		game.keypadButtons = new jKeypadButton[12];
		for (int i = 0; i < game.keypadButtons.Length; i++)
		{
			UIButton key = button(string.Format("Key_{0:00}", i + 1), keypad, null, null);
			jKeypadButton keypadButton = game.keypadButtons[i] = key.gameObject.AddComponent<jKeypadButton>();
			keypadButton.button_Keypad = key;
			keypadButton.sprite_Keypad = key.gameObject.AddComponent<UISprite>();
			keypadButton.sprite_Keypad.spriteName = "btn_key";
			keypadButton.label_Keypad = key.gameObject.AddComponent<UILabel>();
		}
		button("Button_Hint", screen, game, "clickedButton_Hint");
		button("Button_FreeCharge", screen, game, "clickedButton_FreeCharge");
		game.videoButton = button("Button_VideoAd", screen, game, "clickedButton_VideoAd").gameObject.AddComponent<jVideoAdsButton>();
		game.videoButton.object_Blind = child("Blind", game.videoButton.gameObject);
		game.videoButton.label_Timer = label("Label_Timer", game.videoButton.object_Blind, string.Empty);

		game.object_Success = sprite("Success", screen, "success").gameObject;
		game.object_Success.SetActive(false);
		game.object_Fail = sprite("Fail", screen, "fail").gameObject;
		game.object_Fail.SetActive(false);
		game.object_Hint = child("Hint", screen);
		game.object_Hint.SetActive(false);
		game.label_HintTitle = label("Label_HintTitle", game.object_Hint, "힌트");
		game.label_Hint = label("Label_Hint", game.object_Hint, string.Empty);
		button("Button_HintClose", game.object_Hint, game, "clickedButton_HintClose");

		// 0.2 seconds at the fixed 0.02-second step is 10 frames, so Start and the first Updates
		// have run before the first screen is printed.
		Player.run(0.2f);
	}

	//===================================================================================
	//샘플 씬
	//===================================================================================
	public static void buildSample()
	{
		Player.reset();

		GameObject itemPrefab = new GameObject("OtherAppItem");
		jOtherAppItem item = itemPrefab.AddComponent<jOtherAppItem>();
		item.download_Image = itemPrefab.AddComponent<DownloadTexture>();
		item.label_Name = itemPrefab.AddComponent<UILabel>();
		item.button_Open = itemPrefab.AddComponent<UIButton>();
		Resources.add("Prefab/OtherAppItem", itemPrefab);

		new GameObject("NativeManager").AddComponent<jNativeManager>();
		new GameObject("NativeSample").AddComponent<jNativeSample>();

		GameObject root = new GameObject("UIRoot");
		jOtherAppsView view = child("OtherApps", root).AddComponent<jOtherAppsView>();
		view.otherAppType = OtherAppType.AppList;
		view.OtherAppItem = itemPrefab;
		view.grid_OtherApps = child("Grid_OtherApps", view.gameObject).AddComponent<UIGrid>();

		Player.run(0.2f);
	}

	//===================================================================================
	//입력
	//===================================================================================
	public static void command(string line)
	{
		// Splits once at the first space, so the argument keeps its own spaces. An empty line
		// leaves an empty command and falls through to the usage text.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "tap":
				tap(arg);
				break;
			case "escape":
				Input.press(KeyCode.Escape);
				break;
			case "backspace":
				Input.press(KeyCode.Backspace);
				break;
			// wait returns without the extra run below: wait 1 runs round(1 / 0.02) = 50 frames.
			case "wait":
				Player.run(float.Parse(arg, CultureInfo.InvariantCulture));
				return;
			case "popup":
				TnkAd.Plugin.Instance.closePopup(arg);
				break;
			case "points":
				TnkAd.Plugin.Instance.earnPoint(int.Parse(arg));
				break;
			default:
				Console.WriteLine(usage);
				return;
		}
		// Five frames follow every other command: a pressed key or a tapped caption is seen in the
		// first frame's Update or OnGUI and cleared at that frame's end.
		Player.run(0.1f);
	}

	static void tap(string name)
	{
		// Captions of GUILayout buttons from the last OnGUI pass, shown in brackets by screen(),
		// come before object names. The click only marks the caption, and Button returns true for
		// it in the next frame's OnGUI.
		if (GUILayout.captions.Contains(name))
		{
			GUILayout.click(name);
			return;
		}
		// Otherwise the first active GameObject with that name is used, and its UIButton delegates
		// run at once, outside the frame loop.
		GameObject target = GameObject.Find(name);
		UIButton button = target == null ? null : target.GetComponent<UIButton>();
		if (button == null)
			Console.WriteLine("no button " + name);
		else
			button.OnClick();
	}

	//===================================================================================
	//화면 출력
	//===================================================================================
	public static string screen()
	{
		StringBuilder text = new StringBuilder("----\n");
		foreach (string caption in GUILayout.captions)
			text.AppendLine("[" + caption + "]");
		GameObject root = GameObject.Find("UIRoot");
		if (root != null)
			describe(root.transform, 0, text);
		if (TnkAd.Plugin.Instance.popup != null)
			text.AppendLine("popup: " + TnkAd.Plugin.Instance.popup);
		return text.ToString();
	}

	/// <summary>
	/// Prints active objects depth first, with two spaces of indent per level; a hidden object
	/// hides its whole subtree. A sprite whose colour is not white is marked pressed.
	/// </summary>
	static void describe(Transform t, int depth, StringBuilder text)
	{
		if (!t.gameObject.activeSelf)
			return;
		text.Append(' ', depth * 2).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
			text.Append(" \"" + label.text + "\"");
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null)
			text.Append(" <" + sprite.spriteName + ">" + (sprite.color.Equals(Color.white) ? string.Empty : " pressed"));
		text.AppendLine();
		foreach (Transform c in t)
			describe(c, depth + 1, text);
	}

	//===================================================================================
	//씬 만들기
	//===================================================================================
	static GameObject child(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform);
		return g;
	}

	static UILabel label(string name, GameObject parent, string text)
	{
		UILabel l = child(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static UISprite sprite(string name, GameObject parent, string spriteName)
	{
		UISprite s = child(name, parent).AddComponent<UISprite>();
		s.spriteName = spriteName;
		return s;
	}

	static UIButton button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		UIButton b = child(name, parent).AddComponent<UIButton>();
		// A null target leaves the button without a delegate. Otherwise method names a method on
		// target, looked up by reflection, and a name with no such method makes the EventDelegate
		// constructor throw.
		if (target != null)
			EventDelegate.Add(b.onClick, new EventDelegate(target, method));
		return b;
	}
}
