/*
 * Exercises the screens that appear inside a level: the rating prompt after level 10, the unlock
 * prompt on level 16, the HUD's item icons and the achievement badges. Each case boots through
 * GameTest, steers the game with named commands and timed waits, then checks the drawn text,
 * object positions, the clock, the score and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class InLevelUiTests : GameTest
{
	[Fact]
	public void LevelTenAsksForARatingAndNoResumesPlay()
	{
		// With CurrentLevel saved as 9, ContinueGame starts level 9, StartCompletedLevel finishes
		// it, and the 11 s and 3.5 s waits carry the game into level 10 and its rating prompt.
		Boot(null, ("CurrentLevel", 9));
		Do("ContinueGame", "wait 3.5");
		Game.totalTime = 3;
		Game.StartCompletedLevel();
		Do("wait 11", "wait 3.5");

		Assert.Contains("Rate game now!\nReward: +5000 coins", Drawn);
		Assert.Equal(At(0f, -5f), Position("UI-Buttons"));
		Do("wait 5");
		// The clock holds at 299 through the 5 s wait while the prompt is open; after RatingNo,
		// one second takes it to 298, and the buttons move from y -5 back to -3.
		Assert.Equal(299, Game.totalTime);

		Do("RatingNo", "wait 1");
		Assert.Contains("Level 10\nPasskey: LAUT", Drawn);
		Assert.Equal(At(0f, -3f), Position("UI-Buttons"));
		Assert.Equal(298, Game.totalTime);
		Assert.Equal(1, PlayerPrefs.GetInt("ShowRate2"));

		// Level 9's completion stopped input and pausing; the answer gives them back.
		Do("DownActivated");
		// A single Down press moves her 0.4 down, so she already faces down at the start.
		Assert.Equal(At(0f, -0.4f), Position("Princess"));
		Assert.True(PauseMenu.canPause);
	}

	[Fact]
	public void RatingYesRewardsOnLevelTenAndElsewhereReturnsToTheMenu()
	{
		Boot(null, ("CurrentLevel", 10));
		// On level 10, RatingYes keeps the scene, adds 5000 and sets ShowRate; the second press
		// below, made with currentLevel at 3, loads the menu and adds nothing.
		Do("ContinueGame", "wait 3.5", "RatingYes");

		Assert.Equal("Level10", Scene);
		Assert.Equal(5000, Game.totalScore);
		// Count searches the captured console output, where the opened address is logged.
		Assert.Equal(1, Count("url: https://"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowRate"));

		Game.currentLevel = 3;
		Do("RatingYes");
		Assert.Equal("Menu", Scene);
		Assert.Equal(5000, Game.totalScore);
	}

	[Fact]
	public void LevelSixteenStaysClosedWithoutTheUnlock()
	{
		Boot(null, ("CurrentLevel", 16));
		Do("ContinueGame", "wait 3.5", "wait 5");

		// Without allLevelsUnlocked, level 16 shows the unlock prompt instead of play: the clock
		// stays at 299 and no level music is logged.
		Assert.Contains("Get all 51 levels + secret level now!", Drawn);
		Assert.Equal(At(0f, -5f), Position("UI-Buttons"));
		Assert.Equal(299, Game.totalTime);
		Assert.Equal(0, Count("sound: levelMusic"));
		Assert.False(GameManager.allLevelsUnlocked);
	}

	static bool Icon(string name) { return Find(name).GetComponent<HUDControl>().icon.active; }

	[Fact]
	public void KeyAndScrollIconsFollowTheirCounts()
	{
		// She starts facing down, so one Down puts her on KeyChest above ChestLocked; the first
		// Right only turns her and the second reaches Scroll beside DoorMagic; Up then turns her
		// and steps onto KeyDoor below DoorLocked.
		Boot(new[] { "Player 0 0", "KeyChest 0 -0.4", "ChestLocked 0 -0.8", "Scroll 0.4 -0.4", "DoorMagic 0.8 -0.4", "KeyDoor 0.4 0", "DoorLocked 0.4 0.4" });
		Do("Campaign", "wait 3.5");
		foreach ((string hud, string caption, string[] walk) in new[]
		{
			("HUDKeyChest", "Chest keys", new[] { "DownActivated" }),
			("HUDMagicScroll", "Scrolls", new[] { "RightActivated", "RightActivated" }),
			("HUDKeyDoor", "Door keys", new[] { "UpActivated", "UpActivated" }),
		})
		{
			Do(walk);
			Assert.True(Icon(hud));
			Assert.Contains(caption + " x1", Drawn);
			Do("InteractActivated");
			Assert.False(Icon(hud));
			Assert.Contains(caption + " x0", Drawn);
		}
	}

	[Fact]
	public void ItemAchievementsShowTheirBadgesAndUnlockTheSecretRoute()
	{
		Boot(new[] { "Player 0 0", "Scepter 0 -0.4", "Mirror 0 -0.8", "Vase 0 -1.2" });
		Do("Campaign", "wait 3.5", "DownActivated");
		AchievementControl badge = Find("AchScepter 1").GetComponent<AchievementControl>();
		Assert.Equal(badge.shownPosition, badge.transform.position);
		Assert.Contains("Achievement unlocked!\n+35000", Drawn);
		Do("DownActivated", "DownActivated", "wait 2");
		Assert.Equal(badge.hiddenPosition, badge.transform.position);
		// 105000 is three badges of 35000 each.
		Assert.Equal(105000, Game.totalScore);
		Assert.Equal(1, PlayerPrefs.GetInt("ThreeItemAch"));

		Do("UpdateTrap", "UpdateTrap");
		// Two UpdateTrap calls add only one 35000, so the trap achievement pays once.
		Assert.Equal(140000, Game.totalScore);
		Assert.Equal(1, PlayerPrefs.GetInt("ShowTrap"));

		// The 333rd object and the 5th scroll give their achievement; the next ones do not.
		Game.achievementObjectsNumber = 331;
		Game.achievementScrollsNumber = 3;
		Do("UpdateObjects", "UpdateObjects", "UpdateObjects", "UpdateScrolls", "UpdateScrolls", "UpdateScrolls");
		// Three updates take objects from 331 past 333 and scrolls from 3 past 5, and each pays
		// 35000 once: 140000 + 70000 = 210000.
		Assert.Equal(210000, Game.totalScore);

		Do("DeleteAchievements");
		Assert.Equal("Achievements", Scene);
		Assert.False(Game.achievementScepterOn || Game.allThreeItemAchFound || Game.achievementTrapOn);
		// GetInt defaults to 1 here, so the sum is 0 only if all three keys are stored as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("ShowScepter", 1) + PlayerPrefs.GetInt("ThreeItemAch", 1) + PlayerPrefs.GetInt("ShowTrap", 1));
	}
}
