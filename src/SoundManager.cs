using UnityEngine;

/// <summary>
/// Whether sounds and music play. Both start from the "soundOn" and "musicOn" keys that the pause
/// menu saves as 1 or 0, and are on when a key is absent.
/// </summary>
public static class SoundManager
{
	public static bool soundOn;
	public static bool musicOn;

	static SoundManager()
	{
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
		musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1;
	}
}
