/// <summary>
/// The texts the scripts show.
/// </summary>
public static class LanguageManager
{
	/// <summary>
	/// These are plain static fields, not constants, so assigning one changes the text for every
	/// script that reads it afterwards.
	/// </summary>
	public static string damageText = "Damage";
	public static string speedText = "Speed";
	public static string hpText = "Health";
	public static string stageText = "Stage";
	public static string waveText = "Wave";
	public static string finalWaveText = "Final wave";
	public static string gameOverText = "Game over";
	public static string mainMenuText = "Main menu";
	public static string restartText = "Restart";
	public static string resumeText = "Resume";
	public static string newTurretText = "New turret unlocked!";
	public static string tutorijalText = "Touch the screen to aim and fire";
	/// <summary>
	/// AdjustFontSplitRows gives the three rows "Aim with the", "stick and press" and "A to fire",
	/// which fit its limits, so the size stays 1.
	/// </summary>
	public static string tutorijalMogaText = "Aim with the stick and press A to fire";
}
