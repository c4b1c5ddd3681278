/*
 * Drives the example game through Game.Handle and Game.Run, checking the printed screen line and
 * the scripts' fields after each step of play. The constructor gives every test a new scene at the
 * menu and a fresh, empty prefs file. Until steps frame by frame toward a condition. Shot uses it
 * to click each aim button when its swinging marker stands within a window of the wanted value, as
 * a player times a click, and Click fails on any button that is not shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One test a job, through the example's scene and clicks; the engine is static, so they run in turn.
public class JobTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test.
	/// </summary>
	public JobTests(){
		PlayerPrefs.path = Path.GetTempFileName();
		Game.Open();
	}

	static Aim aim => Game.aim;
	static GameManager gm => Game.gm;
	static GameObject Ball => GameObject.FindGameObjectWithTag("Ball");
	static float Strength => aim.strength.GetComponent<UISlider>().value;
	static float Curve => aim.radian.GetComponent<ForRadianEvent>().Radian;

	/// <summary>
	/// Runs at most 3000 frames, 60 s of game time, and fails if the condition still does not hold.
	/// </summary>
	static void Until(Func<bool> done){
		for (int i = 0; i < 3000 && !done(); i++) Game.Run(1);
		Assert.True(done());
	}
	/// <summary>
	/// Runs no frames before the click and one after it.
	/// </summary>
	static string Click(string button){
		var screen = Game.Handle(button);
		Assert.DoesNotContain("not shown", screen);
		return screen;
	}
	// Aims as a player does: each click when the marker stands where it should.
	static string Shot(float x, float y, float strength, float curve = 0){
		Until(() => MathF.Abs(aim.aim_x.transform.position.x - x) < 0.16f);
		Click("x");
		Until(() => MathF.Abs(aim.aim_y.transform.position.y - y) < 0.08f);
		Click("y");
		// The slider moves 0.01 a frame, so a window of ±0.006 is 0.012 wide and at least one
		// frame lands in it. The needle takes only set values, so the curve waits on equality.
		Until(() => MathF.Abs(Strength - strength) < 0.006f);
		Click("z");
		Until(() => Curve == curve);
		Click("radian");
		return Click("kick");
	}
	/// <summary>
	/// Expected to score, as GoalScores checks. Short's strength of 0.1 is expected to reach
	/// nothing, as the late case in PostWallAndShortShotsMiss checks.
	/// </summary>
	static string Goal() => Shot(1.8f, 1.45f, 0.51f);
	static string Short() => Shot(0, 1.3f, 0.1f);
	static string Screen(Func<bool> done){
		Until(done);
		return Game.Screen();
	}
	static string GameOver(){
		Short();
		return Screen(() => gm.gameoverUI.activeSelf);
	}

	[Fact]
	public void Play(){
		Assert.Contains("| menu |", Game.Screen());
		var screen = Click("play");
		Assert.Contains("| game |", screen);
		Assert.Contains("buttons: x stop", screen);
		Assert.Contains("sounds: Start", screen);
	}

	[Fact]
	public void SideAim(){
		Click("play");
		float low = 0, high = 0;
		for (int i = 0; i < 60; i++, Game.Run(1)){
			low = MathF.Min(low, aim.aim_x.transform.localPosition.x);
			high = MathF.Max(high, aim.aim_x.transform.localPosition.x);
		}
		Assert.InRange(low, -4.31f, -4);
		Assert.InRange(high, 4, 4.31f);
		// marks turns only about x and stands at x 0, so the local x sampled above matches the
		// world x that the click stores in finalPos.
		float x = aim.aim_x.transform.position.x;
		Assert.Contains("buttons: y stop", Click("x"));
		Assert.Equal(x, aim.finalPos.x);
	}

	[Fact]
	public void HeightAim(){
		Click("play");
		Click("x");
		// low reads local z and high reads world y, which are the same height because marks maps
		// local z to world y. The marker should sweep 1.3 to 1.46 each way from its start at 1.3.
		float low = 9, high = -9;
		for (int i = 0; i < 60; i++, Game.Run(1)){
			low = MathF.Min(low, aim.aim_y.transform.localPosition.z - aim.realStartPos_y.z);
			high = MathF.Max(high, aim.aim_y.transform.position.y - 1.3f);
		}
		Assert.InRange(low, -1.46f, -1.3f);
		Assert.InRange(high, 1.3f, 1.46f);
		float y = aim.aim_y.transform.position.y;
		Assert.Contains("buttons: z stop", Click("y"));
		Assert.Equal(y, aim.finalPos.y);
		Assert.True(aim.strength.activeSelf);
	}

	[Fact]
	public void StrengthFill(){
		Click("play");
		Click("x");
		Click("y");
		// The slider wraps from 1 to 0 on the next frame and then gains 0.01 a frame, so 25 frames
		// give 0.25.
		Until(() => Strength == 1);
		Game.Run(1);
		Assert.Equal(0, Strength);
		Game.Run(25);
		Assert.Equal(0.25f, Strength, 0.001f);
		Assert.Contains("buttons: radian stop", Click("z"));
		Assert.Equal(40, aim.finalPos.z, 0.01f);
		Assert.True(aim.radian.activeSelf);
	}

	[Fact]
	public void CurveNeedle(){
		Click("play");
		Click("x");
		Click("y");
		Click("z");
		// Together with the next two waits, this proves the needle swings to both ends and comes
		// back. After the click it holds its value, and the camera's MyBezier takes the same
		// value.
		Until(() => Curve == 15);
		Until(() => Curve == -15);
		Until(() => Curve == 3.75f);
		Assert.Contains("buttons: kick stop", Click("radian"));
		Game.Run(20);
		Assert.Equal(3.75f, Curve);
		Assert.Equal(3.75f, Camera.main.GetComponent<MyBezier>().hSliderValue0);
	}

	[Fact]
	public void Kick(){
		Click("play");
		Assert.Contains("sounds: Kick", Shot(1.8f, 1.45f, 0.51f, -7.5f));
		Assert.Equal((0.3f, 0.15f), (aim.speed_x, aim.speed_y));
		var points = Camera.main.GetComponent<MyBezier>()._contain;
		var turn = Ball.transform.rotation;
		Game.Run(49);
		// Halfway: the ball stands on point 50, bent to the left by the curve: 0.5 * (0.9 - 7.5) + 0.25 * 1.8.
		Assert.Equal(points[50].y, Ball.transform.position.x, 0.001f);
		Assert.Equal(points[50].z, Ball.transform.position.z, 0.001f);
		Assert.Equal(-2.85f, Ball.transform.position.x, 0.01f);
		Assert.InRange(Ball.transform.position.y, 1, 2);
		Assert.NotEqual(turn, Ball.transform.rotation);
	}

	[Fact]
	public void GoalScores(){
		Click("play");
		Goal();
		Assert.Contains("labels: Goal |", Screen(() => gm.Goal_label.forward));
		// Once the level rises, the scene is ready for the next shot: the ball is back at the
		// start, only x and stop are shown, and aim_y is reset.
		var screen = Screen(() => gm.Level == 1);
		Assert.Contains("score 1 | level 1", screen);
		Assert.Contains("buttons: x stop", screen);
		Assert.Contains("ball 0.00 0.20 0.00 | labels:  | sounds: Start", screen);
		Assert.Equal(aim.startPos_y, aim.aim_y.transform.localPosition);
	}

	[Fact]
	public void Bonus(){
		Click("play");
		Shot(3, 1.45f, 0.51f);
		var screen = Screen(() => gm.BonusKick_label.forward);
		Assert.Contains("lives 2 (1 icons)", screen);
		Assert.Contains("labels: Goal Bonus kick | sounds: HitScorePoint", screen);
		Assert.Contains("score 1", Screen(() => gm.Level == 1));
	}

	[Fact]
	public void MissWithALifeToSpare(){
		Click("play");
		Shot(3, 1.45f, 0.51f);
		Until(() => gm.Level == 1);
		Shot(0, 1, 0.6f);
		Assert.Contains("labels: Miss | sounds: HitGoalPost", Screen(() => gm.Miss_label.forward));
		// The miss sound is expected on the frame after the post sound, and this one-frame step
		// reads it.
		Assert.Contains("sounds: HitMiss", Game.Handle("1"));
		var screen = Screen(() => !gm.Miss_label.forward);
		Assert.Contains("lives 1 (0 icons) | buttons: x stop", screen);
		Assert.Contains("ball 0.00 0.20 0.00", screen);
	}

	// A post, the wall, and no contact 3 s after the kick are misses too, each with its sound.
	[Fact]
	public void PostWallAndShortShotsMiss(){
		foreach (var (x, strength, curve, sound, late) in new[]{
			(3.9f, 0.51f, 0f, "HitGoalPost", false), (4.2f, 0.7f, 15f, "HitMiss", false), (0f, 0.1f, 0f, "HitMiss", true) }){
			Game.Open();
			Click("play");
			Shot(3, 1.45f, 0.51f);
			Until(() => gm.Level == 1);
			Shot(x, 1.3f, strength, curve);
			int kicked = Game.frame;
			Assert.Contains("labels: Miss | sounds: " + sound, Screen(() => gm.Miss_label.forward));
			// 149 frames are 2.98 s at 0.02 s each, and only the short shot is expected to wait
			// that long for its miss.
			Assert.Equal(late, Game.frame - kicked >= 149);
		}
	}

	[Fact]
	public void GameOverKeepsTheBestScore(){
		Click("play");
		Goal();
		Until(() => gm.Level == 1);
		Short();
		Assert.Contains("labels: Game over", Screen(() => gm.Gameover_label.forward));
		var screen = Screen(() => gm.gameoverUI.activeSelf);
		Assert.Contains("this score 1, best 1", screen);
		// The best score is saved under HistoryScore and survives Open because the prefs file
		// does.
		Assert.Equal(1, PlayerPrefs.GetInt("HistoryScore"));
		// A new start with a lower score keeps the best.
		Game.Open();
		Click("play");
		Assert.Contains("this score 0, best 1", GameOver());
	}

	[Fact]
	public void Pause(){
		Click("play");
		Goal();
		Game.Run(20);
		Assert.Contains("| pause |", Click("stop"));
		var at = Ball.transform.position;
		// With timeScale 0, a frame skips FixedUpdate and physics and deltaTime is 0, so 100
		// frames leave the ball where it was.
		Game.Run(100);
		Assert.Equal(at, Ball.transform.position);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("| game |", Click("continue"));
		Assert.Contains("score 1", Screen(() => gm.Level == 1));
	}

	[Fact]
	public void PlayAgain(){
		Click("play");
		Goal();
		Until(() => gm.Level == 1);
		GameOver();
		var screen = Click("again");
		Assert.Contains("| game | score 0 | level 0 |", screen);
		Assert.Contains("ball 0.00 0.20 0.00", screen);
		Assert.Equal(new[]{ 9 }, Active());
		Assert.Equal(Game.levels.cameraTrans[0].transform.position, Camera.main.transform.position);
	}

	[Fact]
	public void MenuAndExit(){
		Click("play");
		Click("stop");
		var old = gm;
		Assert.Contains("| menu |", Click("menu"));
		// menu loads level 0 again, and Build puts a new GameManager in Game.gm.
		Assert.NotSame(old, gm);
		Assert.Contains("continue is not shown", Game.Handle("continue"));
		Click("exit");
		Assert.True(Application.quit);
	}

	[Fact]
	public void Levels(){
		// A goal on level 30 reloads the scene.
		typeof(GameManager).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, 30);
		Click("play");
		Goal();
		Assert.Contains("| menu | score 0 | level 0 |", Screen(() => !gm.menuTweenPosition.forward));
		// The wait above ends right after the reload frame, before the new scene's Awake and
		// Start. This frame runs them before GotoNextLevel is called.
		Game.Run(1);
		var levels = Game.levels;
		// Steps GotoNextLevel from -1 to 30 and spot-checks the keepers at level 3, the goal and
		// camera at 15, the goal back at 19, and the marker speed at 26 and after the loop.
		for (int level = -1; level < 31; level++){
			levels.GotoNextLevel(level);
			if (level == 3) Assert.Equal(new[]{ 3, 5, 9 }, Active());
			if (level == 15) Assert.Equal(levels.goalPosition[1], levels.goal.transform.position);
			if (level == 15) Assert.Equal(levels.cameraTrans[1].transform.position, Camera.main.transform.position);
			if (level == 19) Assert.Equal(levels.goalPosition[0], levels.goal.transform.position);
			if (level == 26) Assert.Equal(0.4f, aim.speed_x);
		}
		Assert.Equal(0.6f, aim.speed_x);
	}

	[Fact]
	public void Keepers(){
		Click("play");
		Game.levels.GotoNextLevel(8);
		var mover = Game.levels.keeper[12].transform;
		// Level 8 is expected to turn on keeper 12, which moves; over 800 frames it strays about
		// 8.5 each way from where it started.
		float start = mover.localPosition.x, low = 0, high = 0;
		for (int i = 0; i < 800; i++, Game.Run(1)){
			low = MathF.Min(low, mover.localPosition.x - start);
			high = MathF.Max(high, mover.localPosition.x - start);
		}
		Assert.InRange(low, -8.56f, -8.5f);
		Assert.InRange(high, 8.5f, 8.56f);
		var body = Game.levels.keeper[9].transform.parent;
		Shot(0, 1, 0.6f);
		// The identity has w 1, so this waits for keeper 9's body to tip, then for it to come
		// almost upright again within 24 or 25 frames.
		Until(() => body.rotation.w != 1);
		int tipped = Game.frame;
		Until(() => body.rotation.w > 0.9999f);
		Assert.InRange(Game.frame - tipped, 24, 25);
	}

	static int[] Active() => Array.FindAll(Enumerable.Range(0, 18).ToArray(), i => Game.levels.keeper[i].activeSelf);
}
