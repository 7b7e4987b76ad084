/*
 * Checks that a saved turret inventory string parses into PlayerScript.Invertory and saves back to
 * identical text.
 */
using Xunit;

public class PlayerScriptTests
{
	[Fact]
	public void SavedInventoryReadsBackToTheSameTurrets()
	{
		// Entries end with '#' and fields split on '|', so the trailing '#' leaves three entries.
		// The fields checked are damage second, critical fourth, gun count sixth and fire rate
		// seventh.
		string saved = "turretsDefault|0|0|0|0|0|0|0|True#turretsSpeed1|0|0|0|0|2|1.2|0|True#turretsDamage1|32|0|4|0|0|0|0|True#";
		PlayerScript.setInvertory(saved);

		Assert.Equal(3, PlayerScript.Invertory.Length);
		Assert.Equal("turretsSpeed1", PlayerScript.Invertory[1].Name);
		Assert.Equal(2, PlayerScript.Invertory[1].GunNum);
		Assert.Equal(1.2f, PlayerScript.Invertory[1].FireRate);
		Assert.Equal(32f, PlayerScript.Invertory[2].Damage);
		Assert.Equal(4f, PlayerScript.Invertory[2].Critical);
		Assert.Equal(saved, PlayerScript.saveInvertory());
	}
}
