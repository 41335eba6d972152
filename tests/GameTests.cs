/*
 * Drives the console host end to end. Each test calls Program.Start through Launch, feeds command
 * lines to Program.Run through Do, and then checks two things: the text they print (recorded draws
 * and logged sounds, forces and activity calls) and the fields of the scene's GameController.
 * Capture swaps Console.Out for one call, so each helper returns only that call's output. Launch
 * must come before Do, because Start rebuilds the scene that Run and Game act on. Save and Saved
 * write and read Data.dat in the test's folder as 32-bit ints, in BitConverter's byte order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in and the scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game as the start does, in a fresh folder for Data.dat, and types the
/// start's commands; tap positions are the README's, on the default 640 x 960 screen.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// Throw taps at y 900 of 960, which Program.Point turns into 60 from the bottom, inside the
	/// lower third where PickUpBall accepts a touch.
	/// </summary>
	const string Start = "tap 160 630", Play = "tap 323 755", Ok = "tap 466 797", Throw = "tap 320 900";
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
	/// deletes it along with whatever Data.dat the game wrote.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory ().FullName;

	public GameTests () { Application.persistentDataPath = dir; }

	public void Dispose () { Directory.Delete (dir, true); }

	static GameController Game { get { return GameController.SharedInstance; } }

	static string Capture (Action run)
	{
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			run ();
		} finally {
			// Restored in finally, so a command that throws does not leave later output captured.
			Console.SetOut (stdout);
		}
		return output.ToString ();
	}

	static string Launch (int width = 640, int height = 960) { return Capture (() => Program.Start (width, height)); }

	/// <summary>
	/// Run's result is dropped, so quit does not stop the list, and an unknown command only adds a
	/// line to the output.
	/// </summary>
	static string Do (params string[] commands) { return Capture (() => Array.ForEach (commands, c => Program.Run (c))); }

	/// <summary>
	/// One goal per round: a tap throw, the net trigger, then the floor. Goals(2) sends six
	/// commands.
	/// </summary>
	static string Goals (int n) { return Do (Enumerable.Repeat (new[] { Throw, "hit HoopNet1", "hit Floor" }, n).SelectMany (c => c).ToArray ()); }

	static float[] Force (string output)
	{
		Match m = Regex.Match (output, @"force \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		Assert.True (m.Success, output);
		return new[] { 1, 2, 3 }.Select (i => float.Parse (m.Groups[i].Value)).ToArray ();
	}

	/// <summary>
	/// Each int becomes four bytes, so Save(77, 150) makes an 8-byte file.
	/// </summary>
	void Save (params int[] values) { File.WriteAllBytes (Path.Combine (dir, "Data.dat"), values.SelectMany (BitConverter.GetBytes).ToArray ()); }

	int[] Saved ()
	{
		byte[] b = File.ReadAllBytes (Path.Combine (dir, "Data.dat"));
		// Integer division drops any trailing bytes that do not fill an int.
		return Enumerable.Range (0, b.Length / 4).Select (i => BitConverter.ToInt32 (b, i * 4)).ToArray ();
	}

	[Fact]
	public void Start_ShowsTheMainMenu_AndStartOpensTheStageSelect ()
	{
		string menu = Launch ();
		foreach (string button in new[] { "StartButton", "AchieveButton", "HeighestButton", "MoretButton" })
			Assert.Contains ("button " + button, menu);
		string select = Do (Start);
		Assert.Contains ("sound AudioButton", select);
		Assert.Contains ("label \"0\" Title", select);
		Assert.Contains ("button PlayButton", select);
		Assert.Equal (GameController.GameStatusEnum.Select, Game.State);

		// Buttons are hit through the GUI scale: on a 1280 x 1920 screen Start lies at twice the place.
		Launch (1280, 1920);
		Assert.DoesNotContain ("PlayButton", Do (Start));
		Assert.Contains ("button PlayButton", Do ("tap 320 1260"));
	}

	[Fact]
	public void MainMenu_OpensAchievements_LeaderboardAndMoreGames ()
	{
		Launch ();
		// 435 762 opens the achievement list, and 567 912 is its back button, back to the main
		// menu.
		Assert.Contains ("\"Score Mission 1\"", Do ("tap 435 762"));
		Assert.Contains ("button StartButton", Do ("tap 567 912"));
		string leaderboard = Do ("tap 466 633");
		Assert.Contains ("sound AudioButton", leaderboard);
		Assert.Contains ("activity LeaderBoard()", leaderboard);
		Assert.Contains ("activity ShowMoreGame()", Do ("tap 133 759"));
	}

	[Fact]
	public void StageSelect_SwipesToALockedStage_TheStoreUnlocksNothing_BackReturns ()
	{
		Launch ();
		Do (Start);
		// A 400-pixel leftward drag is split by Run into 20 moves of 20 pixels. That is far more
		// than half a 400-wide card, so it moves to stage index 1.
		string locked = Do ("drag 500 400 100 400");
		Assert.Contains ("\"LOCK & 100 TICKETS\"", locked);
		Assert.Contains ("button BuyButton", locked);
		Assert.DoesNotContain ("PlayButton", locked);
		Assert.Equal (1, Game.SceneIndex);
		BasketTexture basket = (BasketTexture)UnityEngine.Object.FindObjectOfType (typeof(BasketTexture));
		// The basket's renderer follows the selected stage: index 1 shows the second scene
		// texture.
		Assert.Equal ("m_arrSceneTex1", basket.renderer.material.mainTexture.name);

		string buy = Do ("tap 548 750");
		Assert.Contains ("activity BuyItem(0)", buy);
		Assert.Contains ("LOCK & 100 TICKETS", buy);
		// 496 170 is a second store button, and it asks for item 4.
		Assert.Contains ("activity BuyItem(4)", Do ("tap 496 170"));
		Assert.Contains ("button StartButton", Do ("tap 92 750"));
	}

	[Fact]
	public void StageSelect_SwipesStayWithinTheStages ()
	{
		Launch ();
		Do (Start, "drag 100 400 500 400");
		Assert.Equal (0, Game.SceneIndex);
		// A drag of under half a card is no swipe.
		Do ("drag 300 400 150 400");
		Assert.Equal (0, Game.SceneIndex);
		// Five more swipes from index 0 stop at the last of the five stages rather than running
		// past it.
		for (int i = 0; i < 5; i++)
			Do ("drag 500 400 100 400");
		Assert.Equal (4, Game.SceneIndex);
	}

	[Fact]
	public void StageSelect_BuyingWithTicketsUnlocksTheStageAndSaves ()
	{
		// 150 tickets in the second value, and 1 in the sixth.
		Save (0, 150, 0, 0, 0, 1, 0);
		Launch ();
		Do (Start, "drag 500 400 100 400");
		string bought = Do ("tap 548 750");
		Assert.Contains ("label \"50\" Title", bought);
		Assert.Contains ("button PlayButton", bought);
		// The 100-ticket unlock leaves 150 - 100 = 50 tickets, and the sixth value goes from 1 to
		// 3.
		Assert.Equal (new[] { 0, 50, 0, 0, 0, 3, 0 }, Saved ());

		// A relaunch reads the file back, so both the tickets and the unlocked stage persist.
		Launch ();
		Assert.Contains ("label \"50\" Title", Do (Start));
		Assert.Contains ("button PlayButton", Do ("drag 500 400 100 400"));
	}

	[Fact]
	public void Play_ThrowsScoresAndSounds ()
	{
		Launch ();
		Assert.Contains ("texture m_texHelp", Do (Start, Play));
		Do (Ok);
		string shot = Do (Throw);
		Assert.Contains ("sound AudioShoot", shot);
		Assert.Equal (new[] { 0f, 240f, 140f }, Force (shot));
		Assert.Contains ("sound AudioNet", Do ("hit HoopNet1"));
		// A goal straight through the net counts 3.
		Assert.Equal (3, Game.localScore);
		Assert.Contains ("sound AudioCollide", Do ("hit Floor"));

		Do (Throw);
		Assert.Contains ("sound AudioBasket", Do ("hit Basket"));
		Assert.Contains ("sound AudioNetWall", Do ("hit NetWall"));
		Do ("hit HoopNet1", "hit Floor");
		// The throw that touched the basket and the wall before the net adds 2, giving 3 + 2 = 5.
		Assert.Equal (5, Game.localScore);

		// 100 pixels right and 50 up is a flat stroke of about 27 degrees.
		float[] flat = Force (Do ("drag 200 900 300 850"));
		Assert.True (flat[0] > 0 && flat[1] > 0);
		// Raised to 70 degrees before the height is damped to 0.6.
		Assert.Equal (Math.Tan (70 * Math.PI / 180) * 0.6, flat[1] / flat[0], 2);
	}

	[Fact]
	public void Play_TheBallIsPickedUpOnlyInTheLowerThird_OnceItIsDown_AfterOk ()
	{
		Launch ();
		Do (Start, Play);
		Assert.DoesNotContain ("force", Do (Throw));
		Do (Ok, Throw);
		Assert.DoesNotContain ("force", Do (Throw));
		Do ("hit Floor");
		Assert.DoesNotContain ("force", Do ("tap 320 600"));
		// A steep stroke keeps its angle; one that leaves the lower third throws straight up.
		float[] steep = Force (Do ("drag 300 900 310 850"));
		// This stroke rises 50 for 10 across, a slope of 5 that is kept and then damped by 0.6,
		// giving 3.
		Assert.Equal (5 * 0.6, steep[1] / steep[0], 1);
		Do ("hit Floor");
		// Ending at y 500, which is 460 from the bottom, the stroke leaves the lower third below
		// 320.
		Assert.Equal (new[] { 0f, 240f, 140f }, Force (Do ("drag 320 900 320 500")));
	}

	[Fact]
	public void Scoring_ARimShotIsNoClearShot_AMissEndsTheGoalStreak ()
	{
		Launch ();
		Do (Start, Play, Ok);
		Goals (2);
		Do (Throw, "hit Basket", "hit HoopNet1", "hit Floor", Throw, "hit Floor");
		Goals (1);
		// 6 from two goals, then 2 for the rim shot (8), nothing for the miss, and 3 for the last
		// goal: 11. The rim shot extends the streak to 3 before the miss resets it, and the
		// clear-shot count is never reset, so the last goal makes it 3.
		Assert.Equal (11, Game.localScore);
		Assert.Equal (3, Game.Data.BestClearShot);
		Assert.Equal (3, Game.Data.BestContinueGoal);
	}

	[Fact]
	public void GameOver_ShowsScoreBestAndTickets_RetryAndMenu ()
	{
		Launch ();
		Do (Start, Play);
		// The time runs only after OK on the help.
		Assert.DoesNotContain ("RetryButton", Do ("wait 61"));
		Do (Ok);
		Goals (1);
		// 61 seconds is 3050 frames of 0.02, past the 60-second stage timer.
		string over = Do ("wait 61");
		Assert.Contains ("button RetryButton", over);
		// Score and best are both 3, and no tickets are earned because 3 is below the target of
		// 30.
		Assert.Equal (2, Regex.Matches (over, "label \"3\" FontLabel").Count);
		Assert.Contains ("label \"0\" FontLabel", over);

		// Retry goes straight back into play with a fresh score and no help screen.
		Assert.DoesNotContain ("m_texHelp", Do ("tap 467 778"));
		Assert.Equal (GameController.GameStatusEnum.Play, Game.State);
		Assert.Equal (0, Game.localScore);
		Do ("wait 61");
		Assert.Contains ("button StartButton", Do ("tap 144 778"));
	}

	[Fact]
	public void StageClear_ShowsTheResult_NextRestartAndMenu ()
	{
		Launch ();
		Do (Start, Play, Ok);
		Goals (10);
		// Ten goals make exactly 30, the first target, so the stage clears with 10 × (0 + 1) = 10
		// tickets.
		string clear = Do ("wait 61");
		foreach (string label in new[] { "\"30\" BigFontLabel 361", "\"+10\"", "\"30\" BigFontLabel 474", "\"1 Passed\"" })
			Assert.Contains ("label " + label, clear);

		Do ("tap 525 779");
		Assert.Equal (GameController.GameStatusEnum.Play, Game.State);
		Assert.Equal (60, Game.localTarget);
		Assert.Equal (30, Game.localScore);
		// The second stage keeps 30 against a target of 60, so it ends in game over, showing the
		// 10 tickets earned in the run.
		Assert.Contains ("label \"10\" FontLabel", Do ("wait 61"));

		Do ("tap 467 778");
		Goals (10);
		// After another clear, 325 779 restarts from stage 1 with no score instead of continuing.
		Do ("wait 61", "tap 325 779");
		Assert.Equal (0, Game.localLevel);
		Assert.Equal (0, Game.localScore);
		Goals (10);
		Do ("wait 61");
		Assert.Contains ("button StartButton", Do ("tap 120 781"));
	}

	[Fact]
	public void Pause_StopsTheTime_ResumesAndLeads ()
	{
		Launch ();
		Do (Start, Play, Ok);
		Assert.Contains ("button ReturnButton", Do ("key escape"));
		// Update lets the timer run only in the Play state, so 61 seconds on the pause screen
		// change nothing.
		Assert.Contains ("button ReturnButton", Do ("wait 61"));
		Do ("key escape");
		Assert.Equal (GameController.GameStatusEnum.Play, Game.State);
		Do ("key escape", "tap 315 437");
		Assert.Equal (GameController.GameStatusEnum.Play, Game.State);
		Goals (1);
		Do ("key escape", "tap 450 519");
		Assert.Equal (GameController.GameStatusEnum.Play, Game.State);
		Assert.Equal (0, Game.localScore);
		Assert.Contains ("button StartButton", Do ("key escape", "tap 180 519"));
	}

	[Fact]
	public void Achievements_ListScrollsAndShowsTheCupFromTheNextLaunch ()
	{
		Launch ();
		Do (Start, Play, Ok);
		// 34 goals make 102, past the first score mission's 100, which the test expects in bit 0
		// of the seventh saved value.
		Goals (34);
		Do ("wait 61");
		Assert.Equal (1, Saved ()[6] & 1);
		Do ("tap 120 781");
		// The cup is not drawn on this launch; it shows only once the next launch reads the saved
		// flag.
		Assert.DoesNotContain ("m_texCup", Do ("tap 435 762"));

		Launch ();
		string list = Do ("tap 435 762");
		Assert.Contains ("texture m_texCup 65,213,67,66", list);
		Assert.Contains ("label \"Score 100\" FontSmall", list);
		Assert.Equal (25, Game.Data.GetAchievementCount ());
		// Three drags of 800 pixels scroll to the last of the 25 missions.
		string scrolled = Do ("drag 300 900 300 100", "drag 300 900 300 100", "drag 300 900 300 100");
		Assert.Contains ("label \"Stage Mission 5\" FontBig", scrolled);
		Assert.Contains ("label \"Head to stage 30\" FontSmall", scrolled);
		Assert.Contains ("button StartButton", Do ("tap 567 912"));
	}

	[Fact]
	public void SavedData_KeptAcrossLaunches_AShortFileStartsFresh ()
	{
		Launch ();
		Do (Start, Play, Ok);
		Goals (2);
		Do ("wait 61");
		// Two goals: best score 6, 2 in the third and fourth values, and the sixth still 1 as at a
		// fresh start.
		Assert.Equal (new[] { 6, 0, 2, 2, 0, 1, 0 }, Saved ());
		Launch ();
		Assert.Equal (6, Game.Data.BestScore);

		// An 8-byte file is too short to be read, so the game starts from defaults: no best, no
		// tickets, stage 0 free and stage 1 at 100.
		Save (77, 150);
		Launch ();
		Assert.Equal (0, Game.Data.BestScore);
		Assert.Equal (0, Game.Data.Tickets);
		Assert.Equal (0, Game.Data.GetUnlockCost (0));
		Assert.Equal (100, Game.Data.GetUnlockCost (1));
	}
}
