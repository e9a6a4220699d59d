/*
 * Plays the game through jHost as xUnit facts and checks the scene it builds. The constructor
 * sends console output into a buffer, points persistent data at a new temporary directory and
 * rebuilds the game. Each test then feeds text commands for taps, keys and game time, and checks
 * labels, lock overlays, keypad state and the captured console text. The tests that fetch the app
 * list first start a one-shot loopback HTTP server through serve, then build the sample scene. The
 * assembly attribute runs tests one at a time, which matters because the console, the data path
 * and the game's static state are shared across the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the start's scene as a player would: taps, keys and game time.</summary>
public class jGameTests : IDisposable
{
	/// <summary>
	/// Gathers everything the game writes to Console during one test, so assertions can search it
	/// for ad calls, toasts and opened URLs.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Holds the console writer that was in place before the swap, so Dispose can restore it for
	/// the next test.
	/// </summary>
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// The HTTP request line that serve's background task received, which the test reads after
	/// buildSample.
	/// </summary>
	string requested;

	public jGameTests()
	{
		Console.SetOut(output);
		// Each test gets its own data directory, so saved gold, progress and the sound setting
		// start empty but survive a restart within the same test.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		restart();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// Recursive delete removes every file the game saved during the test.
		Directory.Delete(Application.persistentDataPath, true);
	}

	/// <summary>
	/// Resets the static question index and sound flags and rebuilds the scene, leaving saved data
	/// alone; the sound test relies on this.
	/// </summary>
	static void restart()
	{
		jUserDefine.currentQuestionIndex = 1;
		jUserDefine.USE_SOUND = true;
		jUserDefine.READY_SOUND = false;
		jHost.buildGame();
	}

	/// <summary>
	/// Commands run in order: a tap on a named object, a key name such as escape, a wait in
	/// seconds, granted points or a popup button.
	/// </summary>
	static void play(params string[] commands)
	{
		foreach (string command in commands)
			jHost.command(command);
	}

	/// <summary>
	/// GameObject.Find returns null for an absent object, so label throws on it; use shown to test
	/// presence.
	/// </summary>
	static string label(string name) => GameObject.Find(name).GetComponent<UILabel>().text;
	static bool shown(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// Stage numbers are padded to two digits, so stage 1 finds Button_Stage_01; a stage counts as
	/// locked while its lock overlay is active.
	/// </summary>
	static bool locked(int stage) => GameObject.Find(string.Format("Button_Stage_{0:00}", stage)).GetComponent<jStageButton>().object_Lock.activeSelf;
	static bool pressed(string key) => GameObject.Find(key).GetComponent<jKeypadButton>().isUsing;

	[Fact]
	public void startShowsMainMenuWithGoldMusicBannerAndOnlyStageOneOpen()
	{
		Assert.True(shown("Button_Start"));
		Assert.Equal("50", label("Label_Gold"));
		Assert.True(AudioController.IsPlaying("main"));
		Assert.Contains("initBannerAd_Adfit(YOUR_ADFIT_UNIT_ID)", output.ToString());
		play("tap Button_Start");
		// Maps stages 1 to 5 to their lock states; with nothing cleared, stage 1 alone is open.
		Assert.Equal(new[] { false, true, true, true, true }, Enumerable.Range(1, 5).Select(locked));
	}

	[Fact]
	public void backKeyStepsBackAndOnMainOffersMoreAppsWhoseExitQuits()
	{
		play("tap Button_Start");
		Assert.True(shown("Grid_Stage"));
		play("tap Button_Stage_01", "escape");
		Assert.True(shown("Grid_Stage"));
		play("backspace");
		Assert.True(shown("Button_Start"));
		play("escape");
		Assert.Equal("오늘의 추천 앱 [취소] [종료]", TnkAd.Plugin.Instance.popup);
		play("popup 취소");
		Assert.False(Player.quit);
		play("escape", "popup 종료");
		Assert.True(Player.quit);
	}

	[Fact]
	public void soundToggleSwitchesSpriteAndMusicAndIsKeptAfterRestart()
	{
		play("tap Button_Sound");
		Assert.Contains("<btn_mute>", jHost.screen());
		Assert.False(AudioController.IsPlaying("main"));
		restart();
		Assert.Contains("<btn_mute>", jHost.screen());
		Assert.False(AudioController.IsPlaying("main"));
		play("tap Button_Sound");
		Assert.Contains("<btn_volume>", jHost.screen());
		Assert.True(AudioController.IsPlaying("main"));
	}

	[Fact]
	public void privacyButtonOpensThePolicy()
	{
		play("tap Button_Privacy");
		Assert.Contains("OpenURL http://privacy-policy.example/policy", output.ToString());
	}

	[Fact]
	public void stageShowsItsTitleOneSlotPerLetterAndTheKeypad()
	{
		play("tap Button_Start", "tap Button_Stage_01");
		Assert.Equal("Stage 1", label("Label_Stage"));
		Assert.True(shown("AnswerButton_02"));
		Assert.False(shown("AnswerButton_03"));
		// Joins Key_01 to Key_12 in order, so the assertion fixes both which letters appear and
		// their positions.
		Assert.Equal("가사나다과라마바자차카타", string.Concat(Enumerable.Range(1, 12).Select(i => label(string.Format("Key_{0:00}", i)))));
	}

	[Fact]
	public void keyFillsLeftmostSlotAndTappingKeyOrSlotAgainEmptiesIt()
	{
		play("tap Button_Start", "tap Button_Stage_01", "tap Key_05");
		Assert.Equal("과", label("AnswerButton_01"));
		Assert.True(pressed("Key_05"));
		play("tap Key_05");
		Assert.Equal(string.Empty, label("AnswerButton_01"));
		Assert.False(pressed("Key_05"));
		// Clearing slot 1 releases Key_01, while slot 2 keeps its letter: slots don't shift left.
		play("tap Key_01", "tap Key_03", "tap AnswerButton_01");
		Assert.Equal(string.Empty, label("AnswerButton_01"));
		Assert.Equal("나", label("AnswerButton_02"));
		Assert.False(pressed("Key_01"));
		Assert.True(pressed("Key_03"));
	}

	[Fact]
	public void rightAnswerSavesProgressUnlocksNextAndShowsNextQuestion()
	{
		// One second of game time is enough to save the clear and show Success; three more seconds
		// bring up the next question.
		play("tap Button_Start", "tap Button_Stage_01", "tap Key_02", "tap Key_05", "wait 1");
		Assert.Equal(1, jUserData.instance.getStageClear());
		Assert.True(shown("Success"));
		play("wait 3");
		Assert.False(shown("Success"));
		Assert.Equal("Stage 2", label("Label_Stage"));
		Assert.Equal(string.Empty, label("AnswerButton_01"));
		play("tap Button_Hint");
		Assert.Equal("동물원에 있습니다.", label("Label_Hint"));
		play("escape");
		Assert.False(locked(2));
		Assert.True(locked(3));
	}

	[Fact]
	public void lastAnswerReturnsToStageSelectAndReplayKeepsHigherProgress()
	{
		// Presetting four cleared stages opens stage 5; after its answer the game returns to the
		// grid instead of showing a next question.
		jUserData.instance.setStageClear(4);
		play("tap Button_Start", "tap Button_Stage_05", "tap Key_01", "tap Key_03", "tap Key_05", "tap Key_07", "wait 4");
		Assert.True(shown("Grid_Stage"));
		Assert.Equal(5, jUserData.instance.getStageClear());
		// Clearing stage 1 again leaves progress at 5, not 1.
		play("tap Button_Stage_01", "tap Key_02", "tap Key_05", "wait 4");
		Assert.Equal(5, jUserData.instance.getStageClear());
	}

	[Fact]
	public void wrongAnswerShowsFailThenEmptiesOnlyTheLastSlot()
	{
		play("tap Button_Start", "tap Button_Stage_01", "tap Key_01", "tap Key_02");
		Assert.True(shown("Fail"));
		// Taps made while Fail is showing don't press keys.
		play("tap Key_03");
		Assert.False(pressed("Key_03"));
		play("wait 2");
		Assert.False(shown("Fail"));
		Assert.Equal("가", label("AnswerButton_01"));
		Assert.Equal(string.Empty, label("AnswerButton_02"));
		Assert.True(pressed("Key_01"));
		Assert.False(pressed("Key_02"));
	}

	[Fact]
	public void hintsCostTenGoldInTurnThenTheLastIsFree()
	{
		play("tap Button_Start", "tap Button_Stage_01", "tap Button_Hint");
		Assert.Equal("빨간 과일입니다.", label("Label_Hint"));
		play("tap Button_HintClose");
		Assert.False(shown("Label_Hint"));
		play("tap Button_Hint");
		Assert.Equal("나무에서 열립니다.", label("Label_Hint"));
		play("tap Button_Hint", "tap Button_HintClose", "tap Button_Hint");
		Assert.Equal("ㅅㄱ", label("Label_Hint"));
		// Gold starts at 50, so 20 left means 30 was taken across these hint taps.
		Assert.Equal("20", label("Label_Gold"));
	}

	[Fact]
	public void hintWithTooLittleGoldShowsToastAndTakesNothing()
	{
		// Five gold is below the ten a hint costs.
		jUserData.instance.setGold(5);
		play("tap Button_Start", "tap Button_Stage_01", "tap Button_Hint");
		Assert.Contains("showToast(골드가 부족합니다.)", output.ToString());
		Assert.Equal(5, jUserData.instance.getGold());
		Assert.False(shown("Label_Hint"));
	}

	[Fact]
	public void offerwallPointsBecomeGoldWhenTheListClosesAndAreSpent()
	{
		// The 30 points are added only when the offerwall popup closes, turning 50 into 80, and
		// the logged callback then reports 0 points.
		play("tap Button_Start", "tap Button_Stage_01", "tap Button_FreeCharge", "points 30", "popup 닫기");
		Assert.Equal("80", label("Label_Gold"));
		Assert.Contains("onReturnPurchaseItem point = 0", output.ToString());
	}

	[Fact]
	public void finishedVideoGivesGoldAndBlindsTheButtonForTheCooldown()
	{
		play("tap Button_Start", "tap Button_Stage_01", "tap Button_VideoAd", "wait 1");
		Assert.Equal("100", label("Label_Gold"));
		// The cooldown counts down from one minute, so after one second the timer reads 00:59 or
		// 00:58, depending on frame timing.
		Assert.Matches("^00:5[89]$", label("Label_Timer"));
		play("wait 60");
		Assert.False(shown("Blind"));
	}

	[Fact]
	public void skippedVideoGivesNothing()
	{
		// Makes the next video report Skipped instead of a finished view.
		Advertisement.nextResult = ShowResult.Skipped;
		play("tap Button_Start", "tap Button_Stage_01", "tap Button_VideoAd");
		Assert.Equal("50", label("Label_Gold"));
		Assert.False(shown("Blind"));
	}

	[Fact]
	public void otherAppsListSkipsOwnPackageKeepsAtMostTenAndOpensMarket()
	{
		// Builds twelve items with the game's own package first; skipping it and keeping ten
		// leaves items 2 to 11, so slot 10 opens item 11.
		serve("<ArrayOfOtherAppItem>" + string.Concat(Enumerable.Range(1, 12).Select(i =>
			string.Format("<OtherAppItem><appName>앱 {0}</appName><packageName>{1}</packageName><marketUrl>market://{0}</marketUrl></OtherAppItem>",
				i, i == 1 ? "com.gostop3point.appname" : "app" + i))) + "</ArrayOfOtherAppItem>");
		jHost.buildSample();
		// Because the request goes through the proxy, its first line carries the full address, not
		// just the path.
		Assert.Equal("GET http://applist.example/AppList.xml HTTP/1.1", requested);
		Assert.Equal("앱 2", label("OtherAppItem_01"));
		Assert.True(shown("OtherAppItem_10"));
		Assert.False(shown("OtherAppItem_11"));
		play("tap OtherAppItem_10");
		Assert.Contains("OpenURL market://11", output.ToString());
	}

	[Fact]
	public void unreadableOtherAppsListIsLoggedAndShowsNothing()
	{
		serve("not a list");
		jHost.buildSample();
		Assert.Contains("Error: http://applist.example/AppList.xml", output.ToString());
		Assert.False(shown("OtherAppItem_01"));
	}

	[Fact]
	public void sampleButtonsReachTheirCallsAndEscapeQuits()
	{
		serve("<ArrayOfOtherAppItem />");
		jHost.buildSample();
		play("tap initBannerAd_Adfit", "tap initBannerAd_Cauly", "tap initBannerAd_Admob", "tap loadMiddleAd_Admob", "tap showTNKList");
		string log = output.ToString();
		Assert.Contains("initBannerAd_Adfit(YOUR_ADFIT_AD_UNIT_ID)", log);
		Assert.Contains("initBannerAd_Cauly(YOUR_CAULY_APP_CODE)", log);
		Assert.Contains("AdMob loads banner YOUR_ADMOB_BANNER_AD_UNIT_ID", log);
		Assert.Contains("AdMob shows interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID", log);
		Assert.Equal("무료충전소 [닫기]", TnkAd.Plugin.Instance.popup);
		play("popup 닫기", "escape");
		Assert.True(Player.quit);
	}

	/// <summary>Answers one request on loopback, reached as the proxy of every address.</summary>
	void serve(string body)
	{
		// Port 0 lets the system choose a free port, which is then read back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// Sends every HttpClient request that has no proxy of its own to this listener, so it must
		// be set before buildSample.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Task.Run(() =>
		{
			using TcpClient client = listener.AcceptTcpClient();
			using NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream);
			requested = reader.ReadLine();
			// Reads and discards the headers up to the blank line that ends them.
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			// Content-Length counts UTF-8 bytes, not characters, because Korean text takes several
			// bytes per character.
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + bytes.Length + "\r\n\r\n"));
			stream.Write(bytes);
			// Stopping after one response means any later request finds nothing listening.
			listener.Stop();
		});
	}
}
