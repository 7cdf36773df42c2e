/*
 * Drives the host through xUnit: the constructor clears saved prefs, resets time scale, mouse
 * button, ad readiness and the quit flag, and calls Program.Start to load the menu. Tests then
 * load a level with Load, feed it host command lines through Frames or a touch list through
 * Touches, and check positions, flags and saved values. Engine, Input, PlayerPrefs and Application
 * hold static state, so each test depends on that reset.
 */
using System;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

// Each test starts from the host's menu; levels are the host's scenes, run a frame at a time.
public class Jobs
{
	public Jobs()
	{
		PlayerPrefs.DeleteAll();
		(Time.timeScale, Input.Mouse[0], Advertisement.Ready, Application.Quitted) = (1, false, false, false);
		Program.Start();
	}

	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	static Transform Player => Find<PersonalController>().transform;
	static void Frames(params string[] lines) => Array.ForEach(lines, line => Program.Frame(line));

	static void Load(int level)
	{
		Application.LoadLevel(level);
		Frames("wait 1");
	}

	static void Touches(params (int finger, float x, float y, float dx, TouchPhase phase)[] touches)
	{
		Input.Touches.Clear();
		// Only the x of each touch's delta is set; the list replaces the last frame's touches, and
		// Touches() with none empties it, which the constructor does not.
		Input.Touches.AddRange(touches.Select(t => new Touch { fingerId = t.finger, position = new Vector2(t.x, t.y), deltaPosition = new Vector2(t.dx, 0), phase = t.phase }));
		Frames("wait 1");
	}

	[Fact]
	public void PlayerTurnsWalksAndJumpsOnlyFromTheGround()
	{
		Load(1);
		// Dragging the mouse from x 600 to 3300 in one frame is 2700 pixels, which the stub's
		// Mouse X reads as 270.
		Frames("stick 900 150", "mouse 600 300", "down", "mouse 3300 300", "up", "wait 7", "hold Jump", "wait 1");
		Assert.Equal(1.5f, Player.position.x, 3);
		Assert.Equal(0.6f, Player.position.z, 3);
		Assert.InRange(Player.position.y, 0.3f, 0.4f);
		Frames("free Jump", "wait 60");
		Assert.Equal(0, Player.position.y);
	}

	[Fact]
	public void KeyGoesToThePlayerThatWalksIntoIt()
	{
		Load(1);
		var key = Find<Key>();
		Frames("mouse 100 150", "down", "wait 20");
		Assert.True(Find<PersonalController>().hasKey(1));
		Assert.False(key);
	}

	[Theory]
	[InlineData(1, 0, true)]
	[InlineData(1, 4, false)]
	[InlineData(0, 4, true)]
	public void DoorRisesOnlyForAPlayerWithItsKey(int tag, float start, bool opens)
	{
		Load(1);
		Find<Door>()._tag = tag;
		// Starting at z 4, past the key at 3, the player reaches the opener at 5.5 without key 1;
		// the rows expect only the tag 0 door to rise then.
		Player.position = new Vector3(0, 0, start);
		Frames("mouse 100 150", "down", "wait 40", "up", "wait 60");
		Assert.Equal(opens, Find<Door>().transform.localPosition.y > 3.9f);
	}

	[Theory]
	[InlineData(1, 0, 3, 2)]
	[InlineData(1, 3, 3, 3)]
	[InlineData(2, 0, 2, 2)]
	public void WinShowsThePanelFreezesTimeAndRaisesLastLevel(int level, int saved, int levelCount, int expected)
	{
		Load(level);
		if (saved > 0)
			PlayerPrefs.SetInt("LastLevel", saved);
		// Cuts the scene list to levelCount entries after loading; the rows expect level 1 to
		// raise an unset LastLevel to 2, a saved 3 to stay, and level 2 with only scenes 0 and 1
		// left to keep 2.
		Application.Scenes.RemoveRange(levelCount, 3 - levelCount);
		var game = Find<GameController>();
		Find<LevelController>().EnableKey();
		Find<LevelController>().Win();
		Assert.True(game.keyIndicator.activeSelf && game.win.activeSelf);
		Assert.False(game.input.activeSelf);
		Assert.Equal((0, expected), (Time.timeScale, PlayerPrefs.GetInt("LastLevel")));
	}

	[Fact]
	public void PauseFreezesTimeAndQuitWaitsForAnAd()
	{
		Load(1);
		Frames("click Pause");
		Assert.Equal(0, Time.timeScale);
		Frames("click UnPause");
		Assert.Equal(1, Time.timeScale);
		Advertisement.Ready = true;
		Frames("click Quit");
		Assert.False(Application.Quitted);
		Frames("click Quit");
		Assert.True(Application.Quitted);
	}

	[Fact]
	public void GemBobsAndSpins()
	{
		Load(1);
		var gem = Find<MovmentModifier>().transform;
		var (height, turn) = (gem.localPosition.y, gem.localRotation.y);
		Frames("wait 10");
		Assert.True(height != gem.localPosition.y && turn != gem.localRotation.y);
	}

	[Fact]
	public void DpadMovesThePlayerUntilTheMouseLetsGo()
	{
		Load(1);
		Frames("mouse 100 150", "down", "wait 5", "up");
		var z = Player.position.z;
		Frames("wait 5");
		Assert.True(z > 0 && z == Player.position.z);
	}

	[Fact]
	public void TouchPressesOverlappingAxesAndOneTouchAFrameIsTaken()
	{
		Load(1);
		var dpadAxes = Find<Dpad>().DpadAxis;
		// Moving the right arm (150, 100) onto the up arm (100, 150) puts a touch at (100, 150)
		// inside both, while (50, 100) lies only in the left arm.
		dpadAxes[3].transform.position = dpadAxes[0].transform.position;
		Touches((1, 100, 150, 0, TouchPhase.Began), (2, 50, 100, 0, TouchPhase.Began));
		Touches((2, 50, 100, 0, TouchPhase.Ended));
		Touches((1, 100, 150, 0, TouchPhase.Canceled));
		Touches();
		Assert.True(Player.position.x is > 0.29f and < 0.31f && Player.position.z == Player.position.x);
	}

	[Fact]
	public void TouchpadTurnsThePlayerAndIgnoresASecondFinger()
	{
		Load(1);
		Touches((1, 600, 300, 0, TouchPhase.Began));
		Touches((2, 600, 300, 0, TouchPhase.Began), (1, 600, 300, 30, TouchPhase.Moved));
		Touches((2, 600, 300, -300, TouchPhase.Moved), (1, 600, 300, 0, TouchPhase.Canceled));
		Touches();
		Assert.InRange((Player.rotation * new Vector3(0, 0, 1)).x, 0.01f, 0.02f);
	}

	[Fact]
	public void JoystickClampsLeavesOutAnAxisAndFollowsItsCurve()
	{
		Load(1);
		var stick = Find<SensitiveJoystick>();
		stick.JoystickMoveAxis = ControlMovementDirection.Horizontal;
		// The stick's offsets are 2, clamped to 1, then (875 − 900) / 50 = −0.5; this curve gives
		// 0.5 at 1 and 0.125 at 0.5, and the asserted moves, +0.075 then −0.01875, are 0.15 times
		// those.
		stick.SensitivityCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(2, 2, 2, 2));
		Frames("stick 1000 1000");
		Assert.Equal((0.075f, 0f), (Player.position.x, Player.position.z));
		Frames("stick 875 100");
		Assert.Equal(0.05625f, Player.position.x, 3);
	}

	[Fact]
	public void MenuOpensSavedLevelsAndLoadsThem()
	{
		Assert.Equal("menu: [1 open] [2 locked] LastLevel 1", Program.Frame("wait 1"));
		var buttons = Engine.Objects.Where(g => g.activeSelf).Select(g => g.GetComponent<LevelButton>()).Where(b => b).ToList();
		Assert.True(buttons[1].locker.gameObject.activeSelf && !buttons[0].locker.gameObject.activeSelf && !buttons[1].text.gameObject.activeSelf);
		Frames("click 1");
		Assert.Equal(1, Application.loadedLevel);
		PlayerPrefs.SetInt("LastLevel", 2);
		Load(0);
		Assert.Equal("menu: [1 open] [2 open] LastLevel 2", Program.Frame("wait 1"));
		Frames("click 2");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void NavigationLoadsKnownLevelsAndRestoresTime()
	{
		Load(1);
		Navigate(() => Frames("click GoNextLevel"), 2);
		// GoNextLevel from level 2 and GoLevel(3) both leave level 2 loaded, as no scene 3 exists;
		// Navigate zeroes the time scale first, so each call must still set it back to 1.
		Navigate(() => Frames("click GoNextLevel"), 2);
		Navigate(() => Find<GameController>().GoLevel(3), 2);
		Navigate(() => Find<GameController>().GoLevel(1), 1);
		Navigate(() => Frames("click GoMenu"), 0);
	}

	static void Navigate(Action go, int level)
	{
		Time.timeScale = 0;
		go();
		Assert.Equal((level, 1f), (Application.loadedLevel, Time.timeScale));
	}

	[Fact]
	public void F11WritesNumberedScreenshotsOfTheSetSize()
	{
		Load(1);
		(Find<SelfScreen>().xres, Find<SelfScreen>().yres) = (4, 3);
		// A fresh temporary working directory, so files written relative to "." start from none.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		// The wait frame is needed: Keys is cleared after each command, so the last frame before
		// the second press held no F11 and that press is a new key-down; back to back, GetKeyDown
		// would be false.
		Frames("key F11", "wait 1", "key F11");
		var png = File.ReadAllBytes("screen0.png");
		// In a PNG the width and height are big-endian at bytes 16 to 19 and 20 to 23, so small
		// sizes show in bytes 19 and 23.
		Assert.Equal((4, 3), (png[19], png[23]));
		Assert.True(File.Exists("screen1.png"));
	}

	[Fact]
	public void HostRunsTypedLinesUntilQuit()
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader("click 1\nfly\nclick Quit\nwait 1\n"));
		Program.Main();
		// With no ad ready, "click Quit" ends the loop before "wait 1" is read, leaving four
		// lines.
		Assert.Matches("^menu.*\nlevel 1.*\nunknown command: fly\nlevel 1.*\n$", output.ToString());
	}
}
