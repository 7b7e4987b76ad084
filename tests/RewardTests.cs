/*
 * Checks the reward tables read at start, and that a reward unlocked through RewardForPlayer
 * raises cloneDmg and keeps it across a restart.
 */
using UnityEngine;
using Xunit;

public class RewardTests
{
	[Fact]
	public void RewardLevelsComeFromTheBossRowsAndAnUnlockedRewardSurvivesARestart()
	{
		Game.Start();
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Assert.Equal(new[] { 5, 15, 10, 20 }, RewardsManager.levelsWithRewards);
		Assert.Equal(new[] { "1", "2", "2", "2" }, RewardsManager.setOfRewards);
		Assert.True(RewardsManager.LevelContainsReward(20));
		Assert.False(RewardsManager.LevelContainsReward(25));
		Assert.Equal("Water cannon unlocked!;30;0.5", RewardsManager.blastUpgrades[3]);
		Assert.Equal("Laser lasts longer!;15;3;120", RewardsManager.laserUpgrades[4]);

		RewardForPlayer reward = new GameObject("RewardForPlayer").AddComponent<RewardForPlayer>();
		reward.AddCloneDmg = 10;
		reward.SendMessage("lvlUnlocked");
		// Game.Start resets the statics, so 59 after the restart must come from the saved prefs
		// and not from memory.
		Assert.Equal(59f, PlayerScript.cloneDmg);
		Game.Start(freshPrefs: false);
		Assert.True(Game.Until(() => Application.loadedLevelName == "LevelSelectScene"));
		Assert.Equal(59f, PlayerScript.cloneDmg);
	}
}
