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
	const string Start = "tap 160 630", Play = "tap 323 755", Ok = "tap 466 797", Throw = "tap 320 900";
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
			Console.SetOut (stdout);
		}
		return output.ToString ();
	}

	static string Launch (int width = 640, int height = 960) { return Capture (() => Program.Start (width, height)); }

	static string Do (params string[] commands) { return Capture (() => Array.ForEach (commands, c => Program.Run (c))); }

	static string Goals (int n) { return Do (Enumerable.Repeat (new[] { Throw, "hit HoopNet1", "hit Floor" }, n).SelectMany (c => c).ToArray ()); }

	static float[] Force (string output)
	{
		Match m = Regex.Match (output, @"force \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		Assert.True (m.Success, output);
		return new[] { 1, 2, 3 }.Select (i => float.Parse (m.Groups[i].Value)).ToArray ();
	}

	void Save (params int[] values) { File.WriteAllBytes (Path.Combine (dir, "Data.dat"), values.SelectMany (BitConverter.GetBytes).ToArray ()); }

	int[] Saved ()
	{
		byte[] b = File.ReadAllBytes (Path.Combine (dir, "Data.dat"));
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
}
