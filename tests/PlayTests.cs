using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using MazeHost;
using UnityEngine;
using Xunit;

// Playing a maze; then the timer's and the progress rules they rest on.
public class PlayTests
{
	static LevelManager Manager() { return Fresh.Find<LevelManager>("LevelManager"); }
	static Player Ball() { return Fresh.Find<Control>("Control").ballscr; }
	static Vector3 Velocity(Player p) { return p.GetComponent<Rigidbody>().velocity; }
	static UILabel Label(string name) { return Fresh.Find<UILabel>(name); }
	static bool On(GameObject go) { return go.GetComponent<Collider>().enabled; }
	// The menu shows a tier's grid of mazes.
	static bool OnGrid() { var m = Fresh.Find<LevelManagerNgui>("LevelManagerNgui"); return m.SubMenu.transform.position == m.MainPlace.transform.position; }
	// A fresh launch of the first maze, built and timed.
	static void Maze() { Fresh.Launch("Lab6x9"); Fresh.Frames(2); }
	// The z speed the ball gains over one frame.
	static float Push(Player p) { float v = Velocity(p).z; Fresh.Frames(1); return Velocity(p).z - v; }
	// The seconds of a "TIME mm:ss" text.
	static int Seconds(string time) { return int.Parse(time.Substring(5, 2)) * 60 + int.Parse(time.Substring(8, 2)); }

	// From a fresh menu (with this progress saved, if any) into a maze: its tier, then its grid cell.
	static void Enter(string progress, string tier, string cell, float wait)
	{
		if (progress != null) Fresh.MenuWith(progress);
		else
		{
			Fresh.Launch();
			Fresh.Frames(3);
		}
		Game.Click(tier);
		Game.Wait(1);
		Assert.True(Game.Click(cell));
		Game.Wait(wait);
	}

	// A lost level: the dialog open, Continue greyed out and its collider off.
	static void AssertLost(LevelManager lm)
	{
		Assert.True(lm.LooseDialog.activeSelf);
		Assert.Equal(new Color32(139, 139, 139, 255), lm.ButtonContinue.GetComponent<UIWidget>().color);
		Assert.False(On(lm.ButtonContinue));
	}

	// Tilt pushes the ball; rolled into a wall it stops there and the wall sounds; the push toward the wall is
	// damped while they touch and recovers over dtime once it has left; a ball past the edge is put back on the
	// centre of its nearest cell and stopped.
	[Fact]
	public void TiltSteersTheBallDampedByWallsAndKeptOnTheBoard()
	{
		Maze();
		Player ball = Ball();
		Rigidbody body = ball.GetComponent<Rigidbody>();
		// A full push is speed*3 over a frame, 0.02 of it a step: 2.75 a frame at a tilt of 0.5, here up (z).
		Game.Run("tilt 0 0.5");
		Vector3 at = ball.transform.position;
		Assert.Equal(2.75f, Push(ball), 4);
		Assert.True(ball.transform.position.z > at.z);
		// Up from the top-left cell stands the board's top wall (z 5.5, a tenth of a cell thick).
		Game.Wait(0.3f);
		Assert.Equal(5.5f - 11f / 6 * 0.05f - ball.scale / 2, ball.transform.position.z, 3);
		Assert.Equal(-1, ball.UpDown);
		Assert.Contains(ball.audioHitWall, ball.GetComponent<AudioSource>().played);
		// At the wall each frame's push toward it is damped (the wall takes what was left), pulling back is not.
		Fresh.Frames(1);
		Assert.Equal(2.75f * ball.koeff, Velocity(ball).z, 4);
		Input.acceleration = new Vector3(0, -0.5f, 0);
		Fresh.Frames(2);
		Assert.Equal(-5.5f, Velocity(ball).z, 4);
		Assert.Equal(0, ball.UpDown);
		// Off the wall (held still) the push recovers: about halfway after dtime/2, whole after dtime.
		Action still = () => { body.velocity = Vector3.zero; Input.acceleration = Vector3.zero; };
		still();
		Game.Wait(ball.dtime / 2 - 2 * EngineLoop.step);
		Input.acceleration = new Vector3(0, 0.5f, 0);
		Assert.InRange(Push(ball) / 2.75f, 0.5f, 0.6f);
		still();
		Game.Wait(ball.dtime / 2 + 0.1f);
		Input.acceleration = new Vector3(0, 0.5f, 0);
		Assert.Equal(2.75f, Push(ball), 4);
		// Past the -x edge at z 3.0 (cell 4 spans 1.83 to 3.67 in z): back on the centre of cell (4, 0), stopped.
		Input.acceleration = Vector3.zero;
		ball.transform.position = new Vector3(-8.6f, 0, 3.0f);
		body.velocity = new Vector3(-3, 0, 0);
		Fresh.Frames(1);
		Assert.Equal(-8.5f + 17f / 9 * 0.5f, ball.transform.position.x, 4);
		Assert.Equal(-5.5f + 11f / 6 * 4.5f, ball.transform.position.z, 4);
		Assert.Equal(Vector3.zero, Velocity(ball));
		Assert.Empty(EngineLoop.errors);
	}

	// The ball put, still, on the centre of a cell.
	static void Put(Player ball, Cell cell)
	{
		ball.transform.position = new Vector3(cell.transform.position.x, 0, cell.transform.position.z);
		ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	// Tilted across a closed wall the ball stays at it; through the goal's open side it reaches the goal and
	// wins; the win label plays, the next maze opens, the time is kept, progress is saved, and the menu comes back
	// and enters the next maze by itself.
	[Fact]
	public void BallAtTheGoalWinsAndTheMenuEntersTheNextMaze()
	{
		Enter(null, "Easy", "btn00cld", 3.2f);
		Player ball = Ball();
		Cell[] cells = EngineLoop.all.Select(g => g.GetComponent<Cell>()).Where(c => c != null).ToArray();
		Func<int, int, Cell> at = (i, j) => cells.Single(c => c.xc == i && c.yc == j);
		// A cell of the board whose right side (WoodL) is closed: tilted hard right, the ball stops at that wall.
		Cell shut = cells.First(c => c.xc < 6 && c.yc > 0 && c.WoodL.activeSelf);
		Put(ball, shut);
		Game.Run("tilt 1 0");
		Game.Wait(1);
		Assert.Equal(17f / 9 * 0.05f + ball.scale / 2, shut.WoodL.transform.position.x - ball.transform.position.x, 3);
		Assert.False(ball.win);
		// The goal's cell (0, 0) is open to its left neighbour (0, 1) or to the one above (1, 0): from there, toward it.
		bool left = !at(0, 1).WoodL.activeSelf;
		Assert.True(left || !at(1, 0).WoodT.activeSelf);
		Put(ball, left ? at(0, 1) : at(1, 0));
		Game.Run(left ? "tilt 1 0" : "tilt 0 -1");
		string kept = null;
		for (int i = 0; i < 60 && !ball.win; i++)
		{
			kept = Label("Time").text;
			Fresh.Frames(1);
		}
		Assert.True(ball.win);
		Assert.Equal("", Label("Time").text);
		Game.Wait(0.6f);
		Assert.Contains("label WinLabel: YOU WIN!", Game.Shown());
		// Its scale tween ends in its fade, whose end sets the fade pulsing and starts the win-loose label.
		Game.Wait(1);
		Assert.Equal(UITweener.Style.PingPong, Label("WinLabel").GetComponent<TweenAlpha>().style);
		Assert.True(Label("WinLoose").GetComponent<TweenTransform>().enabled);
		// That label's end is LevelManager.ForceWin: the next maze unlocked, the time kept, both saved, the menu.
		Game.Wait(2.1f);
		Assert.Equal("MainLevel", EngineLoop.level);
		Assert.Equal("2,0,0", ObscuredPrefs.GetString("Sublevel_Unlocked"));
		Assert.StartsWith(Seconds(kept) + ",-1,", ObscuredPrefs.GetString("Times"));
		Game.Wait(1.5f);
		Assert.Equal("Lab8x12", EngineLoop.level);
		Assert.Empty(EngineLoop.errors);
	}

	// Time up: "YOU LOOSE!", its animation, then the dialog with Continue greyed and off, and the menu button off.
	[Fact]
	public void TimeUpLosesAndOffersNoContinue()
	{
		Maze();
		LevelManager lm = Manager();
		Game.Wait(45.5f);
		UILabel loose = Label("WinLoose");
		Assert.Equal("YOU LOOSE!", Label("Time").text);
		Assert.False(Label("Time").enabled);
		Assert.Equal("YOU LOOSE!", loose.text);
		Assert.True(loose.enabled && loose.GetComponent<TweenTransform>().enabled);
		Assert.False(lm.LooseDialog.activeSelf);
		Game.Wait(2.1f);
		Assert.Equal(lm.Timer.GetComponent<TimerNgui>().LabelWinLooseTo.transform.localScale, loose.transform.localScale);
		AssertLost(lm);
		Assert.False(On(lm.Menu));
		Assert.Empty(EngineLoop.errors);
	}

	// A hole draws the ball in and shrinks it until it is gone, and the level is lost.
	[Fact]
	public void HoleSwallowsTheBallAndTheLevelIsLost()
	{
		Maze();
		Player ball = Ball();
		Vector3 near = ball.transform.position + new Vector3(0.3f, 0, 0.2f);
		GameObject hole = Make.Obj("Hole", null, near.x, near.y, near.z);
		hole.tag = "Enemy";
		BoxCollider trigger = Make.Add<BoxCollider>(hole);
		trigger.isTrigger = true;
		ball.SendMessage("OnTriggerEnter", trigger);
		Fresh.Frames(1);
		Assert.True(Velocity(ball).x > 0 && Velocity(ball).z > 0);
		float size = ball.transform.localScale.x;
		Game.Wait(5);
		Assert.Equal(size - 0.5f, ball.transform.localScale.x, 2);
		Assert.True((ball.transform.position - hole.transform.position).magnitude < 0.5f);
		Game.Wait(7);
		Assert.True(ball.dead && !ball.mesh.GetComponent<Renderer>().enabled);
		Game.Wait(2.1f);
		AssertLost(Manager());
		Assert.Empty(EngineLoop.errors);
	}

	// The menu button pauses timer and ball; continue resumes without counting the pause;
	// retry reloads the maze; menu returns to the tier's grid.
	[Fact]
	public void InMazeMenuPausesContinuesRetriesAndReturns()
	{
		Enter(null, "Easy", "btn00cld", 1.2f);
		LevelManager lm = Manager();
		Player ball = Ball();
		Game.Run("tilt 0.1 0");
		Fresh.Frames(2);
		Vector3 v = Velocity(ball);
		Assert.True(Game.Click("Menu"));
		Assert.Equal(Vector3.zero, Velocity(ball));
		Assert.True(lm.LooseDialog.activeSelf && On(lm.ButtonContinue) && !On(lm.Menu));
		string paused = Label("Time").text;
		Vector3 at = ball.transform.position;
		Game.Wait(10);
		Assert.Equal(paused, Label("Time").text);
		Assert.Equal(at, ball.transform.position);
		// Continue: the ball rolls on at its speed, plus this frame's push; the clock goes on from where it stood.
		Assert.True(Game.Click("continue"));
		Assert.False(lm.LooseDialog.activeSelf);
		Assert.Equal(v.x + 0.55f, Velocity(ball).x, 3);
		Game.Wait(1.1f);
		Assert.InRange(Seconds(paused) - Seconds(Label("Time").text), 1, 2);
		Game.Click("Menu");
		Assert.True(Game.Click("retry"));
		Fresh.Frames(1);
		Assert.Equal("Lab6x9", EngineLoop.level);
		Assert.NotSame(ball, Ball());
		Assert.Equal("TIME 00:45", Label("Time").text);
		Game.Click("Menu");
		Assert.True(Game.Click("menu"));
		Fresh.Frames(1);
		Assert.Equal("MainLevel", EngineLoop.level);
		Assert.True(OnGrid());
		Assert.Equal("6x9\nCells", GameObject.Find("btn00").transform.FindChild("Label").GetComponent<UILabel>().text);
		Assert.Empty(EngineLoop.errors);
	}

	// The carousel steps through the backgrounds both ways, one shown at a time, wrapping at both
	// ends; down writes the position to the console.
	[Fact]
	public void BackgroundCarouselStepsAndWraps()
	{
		Maze();
		Transform bg = GameObject.Find("bckgrnd").transform;
		UISprite[] both = { bg.FindChild("BackGround").GetComponent<UISprite>(), bg.FindChild("BackGround1").GetComponent<UISprite>() };
		// Only the one shown is active, with its sprite.
		Action<int, string> shows = (k, sprite) =>
		{
			Assert.Equal(new[] { k == 0, k == 1 }, both.Select(b => b.gameObject.activeSelf));
			Assert.Equal(sprite, both[k].spriteName);
		};
		// The sprite list: 1, 5, ..., 33 on BackGround, then 38, ..., 49 on BackGround1; each step logs its index.
		Assert.True(Game.Click("ForceRight"));
		shows(0, "05_main");
		Assert.Equal("1", UnityEngine.Debug.lines.Last());
		Game.Click("ForceLeft");
		Game.Click("ForceLeft");
		shows(1, "49_main");
		Game.Click("ForceRight");
		shows(0, "01_main");
		Game.Click("ForceDown");
		Assert.Equal("0", cosoleData.lines.Last());
		Assert.Empty(EngineLoop.errors);
	}

	// The text on the echo glyph cells; cell 10 stands in the colon's place when the colon's cell is blank.
	static string Spell(EchoGameObject[] cells)
	{
		var glyph = new char[64];
		for (int c = 255; c >= 32; c--)
			if (TimerEcho.charLookup[c] >= 0) glyph[TimerEcho.charLookup[c]] = (char)c;
		int[] order = glyph[cells[7].cell] == ' ' ? new[] { 0, 1, 2, 3, 4, 5, 6, 10, 8, 9 } : Enumerable.Range(0, 10).ToArray();
		return new string(order.Select(k => glyph[cells[k].cell]).ToArray());
	}

	// The echo timer counts down on its glyph cells, flashes them near the end, and at time up spells
	// YOU LOOSE! and marks the player lost. No host scene holds its objects, so the test makes them.
	[Fact]
	public void EchoTimerCountsDownFlashesAndLoses()
	{
		Fresh.Launch("Menu");
		Fresh.Frames(1);
		foreach (string name in new[] { "CameraGui", "fadeplate" }) Make.Add<EchoGameObject>(Make.Obj(name));
		var cells = new EchoGameObject[11];
		for (int k = 0; k < 11; k++) cells[k] = Make.Add<EchoGameObject>(Make.Obj("DataPanel3_char" + (k < 10 ? k : 61)));
		Player player = Make.Add<Player>(Make.Obj("Ball"));
		player.enabled = false;
		TimerEcho echo = Make.Add<TimerEcho>(Make.Obj("Timer"));
		echo.player = player;
		echo.Start_(15, 5, 0);
		Fresh.Frames(1);
		Assert.Equal("TIME 00:15", Spell(cells));
		Game.Wait(6);
		Assert.InRange(Seconds(Spell(cells)), 8, 9);
		Assert.Empty(EchoFXEvent.events);
		Game.Wait(5);
		Assert.InRange(Seconds(Spell(cells)), 3, 4);
		Assert.Equal(cells.Take(10), EchoFXEvent.events.Select(e => e.target));
		Assert.DoesNotContain(EchoFXEvent.events, e => e.stopped);
		Assert.False(player.loose);
		Game.Wait(5);
		Assert.Equal("YOU LOOSE!", Spell(cells));
		Assert.True(player.loose);
		Assert.All(EchoFXEvent.events, e => Assert.True(e.stopped));
		Assert.Empty(EngineLoop.errors);
	}

	// FPSTm is internal to the game: reached by name.
	static readonly Type Tm = typeof(GamePlay).Assembly.GetType("FPSTm");
	static T Tm_<T>(string field) { return (T)Tm.GetField(field).GetValue(null); }

	// Frames with the clock called each one, as the timers call it from Update.
	static void Tick(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / EngineLoop.step); i++)
		{
			Fresh.Frames(1);
			Tm.GetMethod("ProcessInUpdate").Invoke(null, null);
		}
	}

	// FPSTm: it refreshes once a second to the whole seconds left, sets the flash mark at timeFlash left, passes
	// the banner marks in order, flags time up past the time; a null schedule keeps the old, an empty one none.
	[Fact]
	public void ClockTicksOnceASecondAndPassesItsMarks()
	{
		Fresh.Launch("Menu");
		Fresh.Frames(1);
		MethodInfo settimer = Tm.GetMethod("settimer");
		float start = Time.realtimeSinceStartup;
		settimer.Invoke(null, new object[] { 20f, 5f, new[] { 12, 7 } });
		Assert.Equal(20, Tm_<int>("secundes"));
		Tick(0.9f);
		Assert.Equal(20, Tm_<int>("secundes"));
		int ticks = 0;
		for (int i = 0; i < 300; i++)
		{
			float before = Tm_<float>("timeshow");
			Tick(EngineLoop.step);
			if (Tm_<float>("timeshow") != before) ticks++;
			Assert.Equal((int)Math.Floor(Tm_<float>("timeshow")), Tm_<int>("secundes"));
		}
		// 10.9 s in: ten ticks (frames of 1/30 s may put one a frame late).
		Assert.InRange(ticks, 9, 10);
		Assert.Equal(1, Tm_<int>("BunnerTimeNow"));
		Assert.False(Tm_<bool>("StartFlash"));
		Tick(5.5f);
		Assert.Equal(2, Tm_<int>("BunnerTimeNow"));
		Assert.True(Tm_<bool>("StartFlash"));
		// Up at the first tick past the time, the display left at 00:00, and kept there by later calls.
		for (int i = 0; i < 200 && !Tm_<bool>("timeisup"); i++) Tick(EngineLoop.step);
		Assert.InRange(Time.realtimeSinceStartup - start, 20f, 21.1f);
		Assert.Equal(0, Tm_<int>("minutes") * 60 + Tm_<int>("secundes"));
		Tick(2);
		Assert.Equal(0, Tm_<int>("minutes") * 60 + Tm_<int>("secundes"));
		settimer.Invoke(null, new object[] { 30f, 5f, null });
		Assert.Equal(2, Tm_<int>("BunnerTimeNow"));
		settimer.Invoke(null, new object[] { 30f, 5f, new int[0] });
		Tick(20);
		Assert.Equal(0, Tm_<int>("BunnerTimeNow"));
	}

	// GamePlay.UnlockNextLevel at the last maze of a tier opens the next tier, whose first maze the menu enters;
	// at the last maze of the game nothing more opens and the menu stays on the grid. Both keep the time.
	[Fact]
	public void WinAtTheLastMazeOfATierAndOfTheGame()
	{
		Enter("2,0,0", "Easy", "btn01cld", 1.2f);
		Assert.Equal("Lab8x12", EngineLoop.level);
		Manager().ForceWin();
		Fresh.Frames(1);
		Assert.Equal("MainLevel", EngineLoop.level);
		Assert.Equal("2,1,0", ObscuredPrefs.GetString("Sublevel_Unlocked"));
		Assert.StartsWith("-1,45,-1,", ObscuredPrefs.GetString("Times"));
		// Medium's first maze, once its interstitial has timed out.
		Game.Wait(5.5f);
		Assert.Equal("Lab11x17", EngineLoop.level);
		Enter("2,3,5", "Hard", "btn11cld", 4.5f);
		Assert.Equal("Lab28x42", EngineLoop.level);
		Manager().ForceWin();
		Game.Wait(5);
		Assert.Equal("MainLevel", EngineLoop.level);
		Assert.Equal("2,3,5", ObscuredPrefs.GetString("Sublevel_Unlocked"));
		Assert.Equal(150, LevelManagerNgui.LevelTimeRuntime[9]);
		Assert.True(OnGrid());
		Assert.Empty(EngineLoop.errors);
	}
}
