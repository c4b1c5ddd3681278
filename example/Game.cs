// The start: it does what Unity's player and the game's scene do. It builds the one scene in code,
// registers it as level 0, runs the stand-in's frames and turns typed lines into clicks on the
// buttons that are shown, printing one screen line after each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static state shared by the start, the command loop and the tests. Build reassigns gm, aim and
/// levels and refills buttons each time level 0 is built, so a reference kept from before a scene
/// load points at objects no longer in GameObject.scene.
/// </summary>
public static class Game {
	public static GameManager gm;
	public static Aim aim;
	public static LevelManager levels;
	public static int frame;
	/// <summary>
	/// Each entry pairs a check of whether the button is on screen with the handler it calls. The
	/// handlers are bound to the components of the scene that was current when Build ran.
	/// </summary>
	public static readonly Dictionary<string, (Func<bool> shown, Action click)> buttons = new Dictionary<string, (Func<bool>, Action)>();

	/// <summary>
	/// The parent is set before localPosition, so at is relative to the parent, and with no parent
	/// it is the world position.
	/// </summary>
	static GameObject Make(string name, Vector3 at, GameObject parent = null, string tag = "Untagged", bool active = true){
		var o = new GameObject(name, tag){ activeSelf = active };
		o.transform.parent = parent?.transform;
		o.transform.localPosition = at;
		return o;
	}
	static GameObject Box(string name, string tag, Vector3 at, Vector3 size, GameObject parent = null, bool trigger = false){
		var o = Make(name, at, parent, tag);
		var box = o.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = trigger;
		return o;
	}
	static T Widget<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
		=> Make(name, new Vector3(), parent, active: active).AddComponent<T>();
	static AudioClip Clip(string name) => new AudioClip{ name = name };

	/// <summary>
	/// The builder of level 0, which Application.Frame runs after it clears the scene. Awake and
	/// Start come on the next frame, once everything below exists, so the camera's MyBezier finds
	/// the GM object by tag although that object is made later here.
	/// </summary>
	public static void Build(){
		var cam = Make("Main Camera", new Vector3(0, 3, -8), tag: "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<MyBezier>();
		var start = Make("Start", new Vector3(0, 0.2f, 0));
		// prefab keeps this template out of GameObject.scene, so frames and physics skip it.
		// gm.ball gets the template, and the copy made below is the ball in play.
		var ball = new GameObject("Ball", "Ball", prefab: true);
		ball.AddComponent<Rigidbody>().mass = 0.85f;
		ball.AddComponent<ConstantForce>();
		var box = ball.AddComponent<Collider>();
		box.size = new Vector3(0.4f, 0.4f, 0.4f);
		box.material = new PhysicMaterial();
		ball.AddComponent<Shoot>();
		ball.AddComponent<HitGoalkeeper>();
		// The copy starts at y 0.2 with a box 0.4 high, so its bottom sits on the ground's top at
		// y 0 (centre -0.5, height 1). The landing check then holds it there, which is why the
		// screen shows ball 0.00 0.20 0.00.
		UnityEngine.Object.Instantiate(ball, start.transform.position, Quaternion.identity);

		// The goal, with all that stands in it and round it.
		Box("Ground", "Ground", new Vector3(0, -0.5f, 50), new Vector3(200, 1, 200));
		// The posts, targets, net and walls are children of goal, so moving goal, as to
		// goalPosition[1], moves them all. The keepers are not its children and stay where they
		// are.
		var goal = Make("Goal", new Vector3(0, 0, 50));
		// Posts 0.24 wide at x ±3.78 leave an opening from -3.66 to 3.66, the net's 7.32 width.
		// The crossbar's bottom, 2.54 - 0.1, meets the posts' top at 2.44.
		Box("Left post", "Goalpost", new Vector3(-3.78f, 1.22f, 0), new Vector3(0.24f, 2.44f, 0.6f), goal);
		Box("Right post", "Goalpost", new Vector3(3.78f, 1.22f, 0), new Vector3(0.24f, 2.44f, 0.6f), goal);
		Box("Crossbar", "Goalpost", new Vector3(0, 2.54f, 0), new Vector3(7.8f, 0.2f, 0.6f), goal);
		Box("Left target", "Point", new Vector3(-3, 2, 0.2f), new Vector3(1, 0.7f, 0.4f), goal, true);
		Box("Right target", "Point", new Vector3(3, 2, 0.2f), new Vector3(1, 0.7f, 0.4f), goal, true);
		Box("Net", "Net", new Vector3(0, 1.22f, 1.6f), new Vector3(7.32f, 2.44f, 2.6f), goal, true);
		Box("Back wall", "Wall", new Vector3(0, 3, 4.5f), new Vector3(30, 6, 1), goal);
		Box("Left wall", "Wall", new Vector3(-10, 3, 0), new Vector3(1, 6, 10), goal);
		Box("Right wall", "Wall", new Vector3(10, 3, 0), new Vector3(1, 6, 10), goal);

		// Tagged GM for MyBezier's lookup. The four scripts share this object, so a SendMessage to
		// it reaches each of them.
		var gmObject = new GameObject("GM", "GM");
		gm = gmObject.AddComponent<GameManager>();
		aim = gmObject.AddComponent<Aim>();
		levels = gmObject.AddComponent<LevelManager>();
		gmObject.AddComponent<Restart>();
		gm._audioSource = gmObject.AddComponent<AudioSource>();
		gm.ball = ball;
		gm.startPos = start;
		gm.Goal_chip = Clip("Goal");
		gm.HitGoalPost_chip = Clip("HitGoalPost");
		gm.HitMiss_chip = Clip("HitMiss");
		gm.HitScorePoint_chip = Clip("HitScorePoint");
		gm.Kick_chip = Clip("Kick");
		gm.Start_chip = Clip("Start");

		// 18 keepers, each under a parent that tips; only keeper 9 is on at first, 12-17 move.
		float[] keeper_x = { -3, -1.5f, 0, 1.5f, 3, -2.2f, 2.2f, -0.8f, 0.8f, 0, -2.5f, 2.5f, -1.2f, 1.2f, 0, -3, 3, 0 };
		levels.keeper = new GameObject[18];
		for (int i = 0; i < 18; i++){
			// Keeper bodies stand in the world at keeper_x[i]: 0-8 at z 46, 9-11 at z 49 and 12-17
			// at z 40, so keeper 9 is at (0, 0, 49). The tagged collider is a child 0.9 up, so
			// turning the body turns the keeper about its feet.
			var body = Make("Keeper " + i, new Vector3(keeper_x[i], 0, i < 9 ? 46 : i < 12 ? 49 : 40));
			var keeper = Box("Goalkeeper", "Goalkeeper", new Vector3(0, 0.9f, 0), new Vector3(0.9f, 1.8f, 0.6f), body);
			var moving = keeper.AddComponent<GoalkeeperMoving>();
			moving.isMoving = i >= 12;
			moving.speed_x = 0.05f;
			keeper.activeSelf = i == 9;
			levels.keeper[i] = keeper;
		}
		levels.goal = goal;
		levels.goalPosition = new[]{ new Vector3(0, 0, 50), new Vector3(2, 0, 55) };
		levels.cameraTrans = new[]{ Make("View 0", cam.transform.position), Make("View 1", new Vector3(2, 4, -5)) };
		levels.cameraTrans[1].transform.rotation = Quaternion.Euler(10, 0, 0);

		// The aim markers: the parent is turned so that aim_y's local z is world height.
		var marks = Make("Marks", new Vector3(0, 0, 50));
		// A turn of -90 about x carries local (0, 0, 1) to world (0, 1, 0) and leaves x alone. So
		// aim_y at local z 1.3 stands 1.3 high, and aim_x's local x equals its world x.
		marks.transform.rotation = Quaternion.Euler(-90, 0, 0);
		aim.aim_x = Make("Aim x", aim.startPos_x, marks);
		aim.startPos_y = aim.realStartPos_y = new Vector3(0, 0, 1.3f);
		aim.aim_y = Make("Aim y", aim.startPos_y, marks);
		aim.aim_y.transform.localRotation = Quaternion.Euler(0, -90, 0);

		// NGUI: panels, buttons, labels and life icons.
		gm.gameUI = Make("Game UI", new Vector3(), active: false);
		// x_button is active itself but shows only once its parent gameUI does, since the buttons
		// test activeInHierarchy.
		aim.x_button = Make("X", new Vector3(), gm.gameUI);
		aim.y_button = Make("Y", new Vector3(), gm.gameUI, active: false);
		aim.z_button = Make("Z", new Vector3(), gm.gameUI, active: false);
		aim.radian_button = Make("Radian button", new Vector3(), gm.gameUI, active: false);
		aim.kick_button = Make("Kick", new Vector3(), gm.gameUI, active: false);
		aim.strength = Widget<UISlider>("Strength", gm.gameUI, false).gameObject;
		aim.radian = Make("Radian", new Vector3(), gm.gameUI, active: false);
		aim.radian.AddComponent<ForRadianEvent>();
		var needle = aim.radian.AddComponent<Animator>();
		// There are seventeen events, MyEvent_1 to MyEvent_17. With interval 0.04 and frames of
		// 0.02 s, one is sent every second frame, running up to 17 and back down. A full swing
		// therefore takes 64 frames, and it stops while paused because deltaTime is then 0.
		needle.events = Enumerable.Range(1, 17).Select(i => "MyEvent_" + i).ToArray();
		needle.interval = 0.04f;
		gm.sp_ui = Widget<UILabel>("Score", gm.gameUI);
		gm.sp_ui.text = "0";
		gm.life_0 = Make("Life 0", new Vector3(), gm.gameUI, active: false);
		gm.life_1 = Make("Life 1", new Vector3(), gm.gameUI, active: false);
		gm.life_2 = Make("Life 2", new Vector3(), gm.gameUI, active: false);
		// These labels and panels sit outside gameUI. Screen reads their tweens' forward flags,
		// not their active state.
		gm.Goal_label = Widget<TweenScale>("Goal");
		gm.Miss_label = Widget<TweenScale>("Miss");
		gm.BonusKick_label = Widget<TweenScale>("Bonus kick");
		gm.Gameover_label = Widget<TweenPosition>("Game over");
		gm.menuTweenPosition = Widget<TweenPosition>("Menu");
		gm.ContinueTweenPosition = Widget<TweenPosition>("Pause");
		gm.gameoverUI = Make("Game over UI", new Vector3(), active: false);
		gm.currentScore_Label = Widget<UILabel>("Score", gm.gameoverUI);
		gm.historyScore_Label = Widget<UILabel>("Best", gm.gameoverUI);

		// Cleared because Build runs again on each load of level 0, and the old handlers would act
		// on the former scene.
		buttons.Clear();
		buttons["play"] = (() => !gm.menuTweenPosition.forward, gm.PlayOnclick);
		buttons["x"] = (() => aim.x_button.activeInHierarchy, aim.X_Onclick);
		buttons["y"] = (() => aim.y_button.activeInHierarchy, aim.Y_Onclick);
		buttons["z"] = (() => aim.z_button.activeInHierarchy, aim.Z_Onclick);
		buttons["radian"] = (() => aim.radian_button.activeInHierarchy, aim.Radian_Onclick);
		buttons["kick"] = (() => aim.kick_button.activeInHierarchy, aim.ShootOnclick);
		buttons["stop"] = (() => gm.gameUI.activeSelf, gm.StopOnclick);
		buttons["continue"] = (() => gm.ContinueTweenPosition.forward, gm.ContinueOnclick);
		buttons["again"] = (() => gm.gameoverUI.activeSelf, gm.PlayAgainOnclick);
		buttons["menu"] = (() => gm.gameoverUI.activeSelf || gm.ContinueTweenPosition.forward, gm.Menu);
		buttons["exit"] = (() => gm.gameoverUI.activeSelf || !gm.menuTweenPosition.forward, gm.ExitOnclick);
	}

	/// <summary>
	/// Stops early once Application.Quit has been called, and frame counts only the frames actually
	/// run.
	/// </summary>
	public static void Run(int frames){
		for (int i = 0; i < frames && !Application.quit; i++, frame++) Application.Frame();
	}

	// A new scene at level 0, as the program starts.
	public static void Open(){
		// Application.levels is static and outlives each Open, so Build is registered only once
		// however often the scene is reopened.
		if (Application.levels.Count == 0) Application.levels.Add(Build);
		Time.timeScale = 1;
		Application.quit = false;
		// Clearing first leaves the first frame with nothing to wake or update. That frame ends by
		// building level 0, and the second frame runs the new scene's Awake, Start and first
		// updates, so a fresh scene reports frame 2.
		GameObject.scene.Clear();
		Application.LoadLevel(0);
		frame = 0;
		Run(2);
	}

	// "[frames] [button]": lets the frames pass, then clicks the button if it is shown.
	public static string Handle(string line){
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		int frames = 0;
		// A negative count is not taken as frames: -3 stays a word, matches no button and gets the
		// usage line before any frame runs.
		bool counted = words.Count > 0 && int.TryParse(words[0], out frames) && frames >= 0;
		if (counted) words.RemoveAt(0);
		if (words.Count > 1 || (words.Count == 1 ? !buttons.ContainsKey(words[0]) : !counted))
			return "commands: [frames] " + string.Join(" | ", buttons.Keys) + ", or a number of frames alone";
		Run(frames);
		if (words.Count == 1){
			if (!buttons[words[0]].shown()) return words[0] + " is not shown\n" + Screen();
			buttons[words[0]].click();
			// One more frame lets the click's effects take hold, above all a LoadLevel, which the
			// stub applies only at the end of a frame.
			Run(1);
		}
		return Screen();
	}

	public static string Screen(){
		// The checks run in this order, so the menu wins over the game over panel, which wins over
		// the pause panel.
		string panel = !gm.menuTweenPosition.forward ? "menu" : gm.gameoverUI.activeSelf ? "game over"
			: gm.ContinueTweenPosition.forward ? "pause" : "game";
		int icons = new[]{ gm.life_0, gm.life_1, gm.life_2 }.Count(l => l.activeSelf);
		var labels = new UITweener[]{ gm.Goal_label, gm.BonusKick_label, gm.Miss_label, gm.Gameover_label }.Where(l => l.forward);
		var ball = GameObject.FindGameObjectWithTag("Ball");
		var at = ball?.transform.position ?? new Vector3();
		var sounds = string.Join(" ", gm._audioSource.played);
		// Reading empties the list, so each sound appears in one screen line only, and any other
		// call to Screen takes it away.
		gm._audioSource.played.Clear();
		return $"frame {frame} | {panel} | score {gm.sp_ui.text} | level {gm.Level} | lives {icons + 1} ({icons} icons)"
			+ $" | buttons: {string.Join(" ", buttons.Keys.Where(b => buttons[b].shown()))}"
			+ $" | aim x {aim.aim_x.transform.position.x:0.00} y {aim.aim_y.transform.position.y:0.00}"
			+ $" | strength {aim.strength.GetComponent<UISlider>().value:0.00} | curve {aim.radian.GetComponent<ForRadianEvent>().Radian:0.00}"
			+ (ball == null ? " | no ball" : $" | ball {at.x:0.00} {at.y:0.00} {at.z:0.00}")
			+ $" | labels: {string.Join(" ", labels.Select(l => l.gameObject.name))} | sounds: {sounds}"
			+ (gm.gameoverUI.activeSelf ? $" | this score {gm.currentScore_Label.text}, best {gm.historyScore_Label.text}" : "");
	}

	static void Main(){
		Open();
		Console.WriteLine(Screen());
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) Console.WriteLine(Handle(line));
	}
}
