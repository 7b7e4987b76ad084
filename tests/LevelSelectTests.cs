/*
 * Checks the stage map: which buttons and stars show, and how taps, drags and controller commands
 * move the selector and camera. It also covers the sound buttons, quitting and the parsing of star
 * entries. Each test begins with StartWithStagesPassed, which writes progress prefs and then
 * starts again on the same prefs file, so the map reads them as a later launch would. Asserts read
 * material and mesh names, LevelManager.Stage, PlayerPrefs keys and loaded scene names.
 */
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
	/// <summary>A later launch with the stages up to the given one passed, with the given stars.</summary>
	static void StartWithStagesPassed(string stars, int reached = 2)
	{
		// The first launch makes a fresh prefs file. The progress is written once the map is up
		// and saved before the second Start, which reuses Game.Prefs and resets the statics.
		Game.Start();
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		PlayerPrefs.SetInt("stageReached", reached);
		PlayerPrefs.SetString("starsOnLevels", stars);
		PlayerPrefs.Save();
		Game.Start(freshPrefs: false);
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Game.Do("wait 2");
	}

	/// <summary>
	/// Returns the shared material's name. It throws if no object has that name.
	/// </summary>
	static string Material(string name) { return GameObject.Find(name).renderer.sharedMaterial.name; }

	[Fact]
	public void TheMapShowsStagesAndAnUnlockedStageStartsPlaying()
	{
		// With stageReached 2, stages 1 to 3 must be unlocked, one past the reached stage, and
		// stage 4 locked.
		StartWithStagesPassed("3;2");
		Assert.Equal("UnlockedMaterial", Material("stageButton1"));
		Assert.Equal("UnlockedMaterial", Material("stageButton2"));
		Assert.Equal("UnlockedMaterial", Material("stageButton3"));
		Assert.Equal("lockedMaterial", Material("stageButton4"));
		// Child 2 of a stage holds its three stars. With "3;2", stage 2 shows two full stars and
		// one empty.
		Transform stars2 = GameObject.Find("Stage2").transform.GetChild(2);
		Assert.Equal(new[] { "starFullMaterial", "starFullMaterial", "starEmptyMaterial" },
			new[] { stars2.GetChild(0).renderer.sharedMaterial.name, stars2.GetChild(1).renderer.sharedMaterial.name, stars2.GetChild(2).renderer.sharedMaterial.name });
		Assert.True(GameObject.Find("Stage5").transform.GetChild(0).GetChild(0).renderer.enabled);
		Assert.False(GameObject.Find("Stage6").transform.GetChild(0).GetChild(0).renderer.enabled);

		// Stage buttons respond only after StartButton and a four-second wait. Tapping locked
		// stage 9 must leave the map loaded.
		Game.Do("tap StartButton", "wait 4");
		Game.Do("tap stageButton9", "wait 2");
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);

		// The tap sets LevelManager.Stage at once; the scene then passes through LoadingScene to
		// PlayScene.
		Game.Do("tap stageButton2");
		Assert.Equal(2, LevelManager.Stage);
		Assert.True(Game.Until(() => Application.loadedLevelName == "LoadingScene"));
		Assert.True(Game.Until(() => Application.loadedLevelName == "PlayScene"));

		// Leaving through the pause menu must bring focus back to the stage just played.
		Game.Do("wait 1.5", "tap ButtonPause", "wait 0.5", "tap MainMenu");
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Game.Do("wait 2");
		AssertFocus(GameObject.Find("Stage2").transform.position);
	}

	/// <summary>The selector stands on the stage and the camera shows it.</summary>
	static void AssertFocus(Vector3 stage)
	{
		// The selector must sit exactly on the stage, and the camera within 5 * 16 / 9 ≈ 8.89
		// units of it on x.
		Assert.Equal(stage, GameObject.Find("selector").transform.position);
		Assert.InRange(GameObject.Find("Main Camera").transform.position.x - stage.x, -5 * 16 / 9f, 5 * 16 / 9f);
	}

	[Fact]
	public void AFinishedGameFocusesTheLastStageAtTheMapsRightEnd()
	{
		// new string[30] joins to 29 semicolons. Each becomes "3;" and a final "3" is appended,
		// giving 30 three-star entries with stageReached 30.
		StartWithStagesPassed(string.Join(";", new string[30]).Replace(";", "3;") + "3", 30);
		AssertFocus(GameObject.Find("Stage30").transform.position);
		// The camera must stop at 94.5 - 8.89 - 1 ≈ 84.61, its right-end limit, instead of
		// centring on Stage30.
		Assert.Equal(94.5f - 5 * 16 / 9f - 1, GameObject.Find("Main Camera").transform.position.x, 3);
		// With the controller on, A on the focused last stage must start stage 30.
		Game.Do("tap StartButton", "wait 4", "moga on", "moga A");
		Assert.Equal(30, LevelManager.Stage);
		Assert.True(Game.Until(() => Application.loadedLevelName == "LoadingScene"));
	}

	[Fact]
	public void ButtonsDragAndTheControllerWorkOnceTheButtonsPoppedIn()
	{
		StartWithStagesPassed("3;2");
		Transform camera = GameObject.Find("Main Camera").transform;
		float x = camera.position.x;
		// Before StartButton's wait a drag must not move the camera; after it, dragging left moves
		// the camera right.
		Game.Do("aim 900 360", "hold mouse0", "aim 700 360", "wait 0.2", "release mouse0");
		Assert.Equal(x, camera.position.x);

		Game.Do("tap StartButton", "wait 4", "aim 900 360", "hold mouse0", "aim 700 360", "wait 0.2", "release mouse0");
		Assert.True(camera.position.x > x);
		// Dragging hard to the right edge pushes the camera left. Its left edge, 8.89 from centre,
		// must stop no more than 0.2 past -7.5.
		Game.Do("hold mouse0", "aim 1280 360", "wait 0.1", "aim 1280 360", "release mouse0", "wait 1");
		Assert.True(camera.position.x - 5 * 16 / 9f >= -7.5f - 0.2f);

		bool sound = SoundManager.soundOn;
		// Soundness of the toggle: soundOn flips, and SoundButton's mesh shows the opposite of the
		// old state. A second pair of taps restores it.
		Game.Do("tap SoundButton", "tap MusicButton");
		Assert.Equal(!sound, SoundManager.soundOn);
		Assert.Equal(sound ? "SoundOffMesh" : "SoundOnMesh", GameObject.Find("SoundButton").GetComponent<MeshFilter>().mesh.name);
		Game.Do("tap SoundButton", "tap MusicButton");
		Assert.Equal(sound, SoundManager.soundOn);

		// One step right must land the selector on Stage4. A on that locked stage must not leave
		// the map.
		Game.Do("moga on", "moga DPadRight");
		Assert.Equal(GameObject.Find("Stage4").transform.position, GameObject.Find("selector").transform.position);
		Game.Do("moga A", "wait 2");
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
		// Four steps left from stage 4 reach stage 1, and A starts it. The controller is switched
		// off before the scene changes.
		Game.Do("moga DPadLeft", "moga DPadLeft", "moga DPadLeft", "moga DPadLeft", "moga A", "moga off");
		Assert.Equal(1, LevelManager.Stage);
		Assert.True(Game.Until(() => Application.loadedLevelName == "PlayScene"));
	}

	[Fact]
	public void QuitDeletesTheLastSceneAndEndsTheRun()
	{
		StartWithStagesPassed("3;2");
		// The map stores itself under LastLoadedScene. QuitButton must delete that key and set
		// PlayerLoop.quit.
		Assert.Equal("LevelSelectScene", PlayerPrefs.GetString("LastLoadedScene"));
		Game.Do("tap StartButton", "wait 4", "tap QuitButton");
		Assert.False(PlayerPrefs.HasKey("LastLoadedScene"));
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void AStarEntryThatDoesNotParseIsResetToOne()
	{
		// The unparseable entry "x" must be rewritten to 1 while the valid entry stays.
		StartWithStagesPassed("3;x");
		Assert.Equal("3;1", PlayerPrefs.GetString("starsOnLevels"));
	}
}
