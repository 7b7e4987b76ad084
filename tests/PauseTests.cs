/*
 * Checks the pause menu and how sound settings are saved. Paused asserts the paused state
 * whichever way pausing was done: time scale 0, LevelManager.paused, and the menu moved into place
 * after half a second. The settings test also runs the example as a separate dotnet process on the
 * same prefs file, to see that the saved values are read at a fresh start.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class PauseTests
{
	static void Paused()
	{
		// timeScale is already 0 here, so the menu must reach its place during the wait even with
		// scaled time stopped.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(LevelManager.paused);
		Game.Do("wait 0.5");
		Assert.Equal(new Vector3(0, -0.5f, -4.4f), GameObject.Find("PauseMenu").transform.position);
	}

	[Fact]
	public void ThePauseMenuPausesResumesRestartsAndGoesToTheMap()
	{
		Game.StartStage(1, () => PlayerPrefs.SetInt("tutorijal", 1));
		// The controller's Start pauses just as the on-screen button does.
		Game.Do("wait 1.5", "moga on", "moga Start", "moga off");
		Paused();
		Game.Do("tap Settings");
		Assert.True(GameObject.Find("PauseMenu").animation.IsPlaying("PauseSettings"));
		// Resume tapped while the settings clip plays must leave that clip playing.
		Game.Do("tap Resume");
		Assert.True(GameObject.Find("PauseMenu").animation.IsPlaying("PauseSettings"));
		Game.Do("hold escape", "release escape");
		Paused();
		Game.Do("tap Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(LevelManager.paused);
		Assert.Equal(new Vector3(0, 10, -2), GameObject.Find("PauseMenu").transform.position);

		Game.Do("tap ButtonPause");
		Paused();
		Game.Do("tap Settings");
		// Each Settings tap flips the clip's speed, 1 to open and -1 to close, so one clip serves
		// both directions.
		Assert.Equal(1f, GameObject.Find("PauseMenu").animation["PauseSettings"].speed);
		Game.Do("tap Settings");
		Assert.Equal(-1f, GameObject.Find("PauseMenu").animation["PauseSettings"].speed);
		Assert.True(GameObject.Find("PauseMenu").animation.IsPlaying("PauseSettings"));
		Game.Do("tap Restart");
		// Restart sets PauseScript.restart and returns timeScale to 1 before the reload through
		// LoadingScene.
		Assert.True(PauseScript.restart);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.Until(() => Application.loadedLevelName == "LoadingScene"));
		Assert.True(Game.Until(() => Application.loadedLevelName == "PlayScene"));

		Game.Do("wait 1.5", "tap ButtonPause", "wait 0.5", "tap MainMenu");
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
	}

	[Fact]
	public void SoundAndMusicSettingsAreSavedAndReadAtTheNextStart()
	{
		Game.StartStage(1, () => PlayerPrefs.SetInt("tutorijal", 1));
		// Opening SettingsSound must turn sound off and store 0. The default of -1 tells a missing
		// key apart from a stored 0.
		Game.Do("tap ButtonPause", "wait 0.5", "tap SettingsSound");
		Assert.False(SoundManager.soundOn);
		Assert.Equal(0, PlayerPrefs.GetInt("soundOn", -1));
		Game.Do("tap Sound");
		Assert.True(SoundManager.soundOn);
		Assert.False(GameObject.Find("Sound").transform.GetChild(0).renderer.enabled);
		Game.Do("tap Sound", "tap SettingsMusic", "tap Music", "tap Music");
		Assert.False(SoundManager.musicOn);
		Assert.Equal(0, PlayerPrefs.GetInt("musicOn", -1));
		// Writes the prefs file so the child process can read it.
		PlayerPrefs.Save();

		// The child gets the prefs path through PLAYERPREFS_FILE and its commands on standard
		// input. Output is read to the end before WaitForExit, so a full pipe cannot stall the
		// child.
		Process example = Process.Start(new ProcessStartInfo("dotnet", "example.dll")
		{
			WorkingDirectory = System.AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			Environment = { ["PLAYERPREFS_FILE"] = Game.Prefs },
		});
		example.StandardInput.Write("wait 3\nshow SoundButton\nshow MusicButton\nquit\n");
		example.StandardInput.Close();
		string output = example.StandardOutput.ReadToEnd();
		example.WaitForExit();
		Assert.Contains("SoundButton: position", output);
		Assert.Contains("mesh SoundOffMesh", output);
		Assert.Contains("mesh MusicOffMesh", output);
	}
}
