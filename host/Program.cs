// The start: does the engine's part for the scripts in src/. It builds the scene in code, with
// blank placeholder art named after the fields, runs frames on the engine stand-in, and reads one
// command a line from standard input (see README.md). After each command it prints what was
// logged, then the last frame's draws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	private static GameObject ball;
	private static Dictionary<string, GameObject> targets;

	public static void Main (string[] args)
	{
		if (args.Length >= 2)
			Start (int.Parse (args[0]), int.Parse (args[1]));
		else
			Start (640, 960);
		string line;
		while ((line = Console.ReadLine ()) != null && Run (line)) {
		}
	}

	/// <summary>A fresh launch: builds the scene, runs two frames and prints the screen.</summary>
	public static void Start (int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
		Application.platform = RuntimePlatform.Android;
		Build ();
		Engine.Frame ();
		Engine.Frame ();
		Print ();
	}

	/// <summary>The scene, in place of the engine's: the previous one is unloaded first.</summary>
	public static void Build ()
	{
		Engine.Unload ();
		Add<Camera> (new GameObject ("Main Camera")).transform.position = new Vector3 (0, 1, -6);

		GameObject game = new GameObject ("GameController");
		GameController controller = Add<GameController> (game);
		Add<UserData> (game);
		Add<AudioSource> (game);
		Add<FingerEvent> (game);
		Add<FingerGestures> (game);
		controller.m_arrAudio = Enum.GetNames (typeof(GameController.TypeOfAudio)).Select (n => new AudioClip { name = n }).ToArray ();

		ball = new GameObject ("Basketball");
		controller.m_ball = Add<Ball> (ball);
		Add<SphereCollider> (ball);
		Add<Rigidbody> (ball);
		GameObject origin = new GameObject ("BallOrigin");
		origin.transform.position = new Vector3 (0, 0.5f, -1.3f);
		controller.m_orgPosition = origin.transform;

		targets = new[] { "Basket", "NetWall", "Floor", "HoopNet1" }.ToDictionary (n => n, n => new GameObject (n));
		Add<Renderer> (targets["Basket"]);
		Add<BasketTexture> (targets["Basket"]).m_arrSceneTex = Textures ("m_arrSceneTex", 5, 1, 1).ToArray ();
		Add<Collider> (targets["HoopNet1"]);

		GameObject ui = new GameObject ("UI");
		GameUIControl control = Add<GameUIControl> (ui);
		control.m_uiMain = Add<UIMain> (ui);
		control.m_uiSelect = Add<UISelect> (ui);
		control.m_uiSelect.m_listSelTex = Textures ("m_listSelTex", 5, 400, 560);
		control.m_uiSelect.m_nSpace = 40;
		control.m_uiPause = Add<UIPause> (ui);
		control.m_uiStageFinish = Add<UIStage> (ui);
		control.m_uiFinish = Add<UIFinish> (ui);
		control.m_uiAchieve = Add<UIAchievement> (ui);
		control.m_uiAchieve.m_nEscapeHeight = 110;
		control.m_uiPlay = Add<UIPlay> (ui);
	}

	// Adds a component with a blank placeholder, named after the field, in each texture field.
	private static T Add<T> (GameObject go) where T : Component, new()
	{
		T c = go.AddComponent<T> ();
		foreach (FieldInfo f in typeof(T).GetFields ())
			if (f.FieldType == typeof(Texture2D))
				f.SetValue (c, new Texture2D (1, 1) { name = f.Name });
		return c;
	}

	private static List<Texture2D> Textures (string name, int count, int width, int height)
	{
		return Enumerable.Range (0, count).Select (i => new Texture2D (width, height) { name = name + i }).ToList ();
	}

	/// <summary>Runs one command and prints its result; false for quit.</summary>
	public static bool Run (string line)
	{
		string[] a = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return true;
		switch (a[0]) {
		case "tap":
			Touch (TouchPhase.Began, Point (a, 1), new Vector2 ());
			Touch (TouchPhase.Ended, Point (a, 1), new Vector2 ());
			break;
		case "drag":
			Vector2 from = Point (a, 1), to = Point (a, 3), last = from;
			int steps = Math.Max (1, (int)Math.Ceiling ((to - from).magnitude / 20));
			Touch (TouchPhase.Began, from, new Vector2 ());
			for (int i = 1; i <= steps; i++) {
				Vector2 p = new Vector2 (from.x + (to.x - from.x) * i / steps, from.y + (to.y - from.y) * i / steps);
				Touch (TouchPhase.Moved, p, p - last);
				last = p;
			}
			Touch (TouchPhase.Ended, to, new Vector2 ());
			break;
		case "key":
			if (a.Length < 2 || a[1] != "escape")
				return Unknown (line);
			Input.SetKeyDown (KeyCode.Escape);
			Engine.Frame ();
			break;
		case "hit":
			GameObject target;
			if (a.Length < 2 || !targets.TryGetValue (a[1], out target))
				return Unknown (line);
			Collider trigger = target.GetComponent<Collider> ();
			if (trigger)
				ball.SendMessage ("OnTriggerEnter", trigger);
			else
				ball.SendMessage ("OnCollisionEnter", new Collision (target.transform));
			break;
		case "wait":
			for (int i = (int)Math.Round (Number (a, 1) / Time.deltaTime); i > 0; i--)
				Engine.Frame ();
			break;
		case "quit":
			return false;
		default:
			return Unknown (line);
		}
		// One more frame, so that a screen shown by the command draws.
		Engine.Frame ();
		Print ();
		return true;
	}

	private static bool Unknown (string line)
	{
		Console.WriteLine ("unknown command: " + line);
		return true;
	}

	private static float Number (string[] a, int i)
	{
		return float.Parse (a[i], CultureInfo.InvariantCulture);
	}

	// Screen pixels from the top left, as typed, to a touch position from the bottom left.
	private static Vector2 Point (string[] a, int i)
	{
		return new Vector2 (Number (a, i), Screen.height - Number (a, i + 1));
	}

	private static void Touch (TouchPhase phase, Vector2 position, Vector2 delta)
	{
		Input.SetTouch (phase, position, delta);
		Engine.Frame ();
	}

	private static void Print ()
	{
		foreach (string d in GUI.drawn)
			Console.WriteLine (d);
	}
}
