/*
 * Checks the princess's movement and the level flow: turning and stepping, walls, carrying and
 * placing crystals, undo, the G key, trap hits and where a completed level leads. A press in a new
 * direction only turns her, while a press in the direction she faces moves her one 0.4 cell.
 * Completion runs the level bonus, the time bonus and the next load in turn, so several cases wait
 * through these phases before checking score and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	[Fact]
	public void PrincessTurnsMovesAndBouncesOffWalls()
	{
		Boot(new[] { "Player 0 0", "Wall -0.4 0" });
		Do("Campaign", "wait 3.5", "RightActivated");

		// The first Right only turns her.
		Assert.True(Game.facingRight && Game.turnedRight && !Game.facingDown);
		Assert.Equal(At(0f, 0f), Position("Princess"));
		Do("RightActivated");
		Assert.Equal(At(0.4f, 0f), Position("Princess"));
		Assert.Equal(At(0.4f, 0f), Game.playerCurrentPosition);

		// From 0.4 the first Left turns her, the second brings her to 0, and the third runs into
		// the wall at -0.4, which sets her back and ends the move.
		Do("LeftActivated", "LeftActivated", "LeftActivated");
		Assert.Equal(At(0f, 0f), Position("Princess"));
		Assert.False(Game.movingLeft);
		Assert.True(Game.rePositionedWall);
	}

	[Fact]
	public void ThreeCrystalsOnTheirSpotsCompleteLevelOne()
	{
		Boot();
		// On the default level-1 layout she takes the first crystal and places it one cell on; the
		// loop repeats the route for the other two.
		Do("Campaign", "wait 3.5", "RightActivated", "InteractActivated", "RightActivated", "InteractActivated");
		Assert.Contains("Crystals 1/3", Drawn);
		foreach (string row in new[] { "0.8", "1.6" })
		{
			Do("LeftActivated", "LeftActivated", "DownActivated", "DownActivated", "DownActivated");
			Do("RightActivated", "InteractActivated", "RightActivated", "InteractActivated");
		}
		Assert.Contains("Crystals 3/3", Drawn);
		float timeLeft = Game.totalTime;

		Do("wait 2.5");
		Assert.Contains("Level completed!\n+25000", Drawn);
		// 3 × 1500 for crystals + 25000 completion bonus = 29500.
		Assert.Equal(3 * 1500 + 25000, Game.totalScore);
		Do("wait 1");
		Assert.Contains("Time Bonus", Drawn);
		Do("wait 9");
		Assert.Equal("Level2", Scene);
		Assert.Contains("Level 2\nPasskey: QFRT", Drawn);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		// The time bonus adds 10 per remaining second to the saved score.
		Assert.Equal(29500 + 10 * (int)timeLeft, PlayerPrefs.GetInt("CurrentScore"));
	}

	[Fact]
	public void UndoTakesHerBackToWhereSheTookTheCrystal()
	{
		Boot(new[] { "Player 0 0", "MagicCrystal 0.4 0" });
		// She carries the crystal as she moves; undo returns her to 0, 0 and the crystal to 0.4,
		// still held.
		Do("Campaign", "wait 3.5", "RightActivated", "InteractActivated", "RightActivated", "RightActivated");
		Assert.Equal(At(0.8f, 0f), Position("Princess"));

		Do("UndoActivated");
		Assert.Equal(At(0f, 0f), Position("Princess"));
		Assert.Equal(At(0.4f, 0f), Position("MagicCrystal"));
		Assert.True(Game.hasMagicCrystal);
	}

	/// <summary>Presses G in a frame of the given length, then lets 0.6 s pass.</summary>
	static void PressG(float frame)
	{
		Engine.PressKey(KeyCode.G);
		Engine.Step(frame);
		Engine.Run(0.6f);
	}

	[Fact]
	public void GKeyActsOncePerPressInShortAndLongFrames()
	{
		Boot(new[] { "Player 0 0", "MagicCrystal 0.4 0", "MagicPearl 0 0.4" });
		Do("Campaign", "wait 3.5", "RightActivated");

		// A 0.04 s frame runs two physics steps, a 0.01 s frame none.
		PressG(0.04f);
		// Each press acts once whatever the frame: the long frame takes the crystal, the short one
		// drops it.
		Assert.True(Game.hasMagicCrystal);
		PressG(0.01f);
		Assert.False(Game.hasMagicCrystal);

		Do("UpActivated");
		PressG(0.01f);
		Assert.Contains("Blue Magic Pearl\n+50000", Drawn);
	}

	[Theory]
	[InlineData("Wall")]
	[InlineData("ElecField")]
	public void CarriedCrystalStopsBeforeAWallOrTheField(string obstacle)
	{
		Boot(new[] { "Player 0 0", "MagicCrystal 0.4 0", obstacle + " 1.2 0", "MagicCrystalSpot 1.6 0 0.0053" });
		Do("Campaign", "wait 3.5", "RightActivated", "InteractActivated", "RightActivated", "RightActivated");
		Assert.Equal(1, Count("sound: wallSound"));
		Assert.Equal(obstacle == "ElecField" ? 1 : 0, Count("sound: elecFieldSound"));
		Assert.Equal(At(0.4f, 0f), Position("Princess"));
		// She stays at 0.4 and the crystal stops at 0.8, one cell before the obstacle at 1.2;
		// precision 3 absorbs float error.
		Assert.Equal(0.8f, Find("MagicCrystal").GetComponent<ObjectControlAnim>().theActualMagicCrystal.position.x, 3);

		Do("InteractActivated");
		// Placed short of its spot, the crystal is not counted.
		Assert.Contains("Crystals 0/3", Drawn);
	}

	[Fact]
	public void TrapDoorHitRestartsTheLevelOnce()
	{
		Boot(new[] { "Player 0 0", "Diamond 0 -0.4", "DoorTrap 0 -0.8" });
		Do("Campaign", "wait 3.5", "DownActivated");
		GameObject princess = Find("Princess");
		Assert.Equal(300, Game.totalScore);

		Do("DownActivated");
		Assert.True(Game.gotHit && Game.gotHitStart);
		Assert.False(Game.totalLivesKept);
		// After 6 s the level restarts: the old Princess object is destroyed, a new one stands at
		// the origin, and the score returns to 0.
		Do("wait 6");
		Assert.True(princess == null);
		Assert.Equal(At(0f, 0f), Position("Princess"));
		Assert.Equal(0, Game.totalScore);
		Assert.False(Game.gotHit || Game.gotHitStart);
		Assert.False(Game.totalLivesKept);
		Assert.Equal(1, Count("sound: hitSound"));
		// levelMusic is logged twice, at the first start and on the restart.
		Assert.Equal(2, Count("sound: levelMusic"));
	}

	[Fact]
	public void LastLevelEndsWithThePearlAchievementsAndCredits()
	{
		// Fifteen crystals down a staircase, each one cell before its spot; the pearl above her
		// last cell.
		List<string> layout = new List<string> { "Player 0 0", "ElecField -2 2" };
		float x = 0f, y = 0f;
		for (int i = 1; i <= 15; i++)
		{
			// Odd i steps 0.4 down and even i 0.4 right; crystal i lands one step past the
			// previous one and its spot one step further, e.g. i = 1 gives crystal 0, -0.4 and
			// spot 0, -0.8.
			float dx = i % 2 == 0 ? 0.4f : 0f, dy = i % 2 == 0 ? 0f : -0.4f;
			layout.Add(FormattableString($"MagicCrystal {x + dx} {y + dy}"));
			// A decimal z prints 0.0052 + i × 0.0001 exactly, e.g. 0.0053 for i = 1.
			layout.Add(FormattableString($"MagicCrystalSpot {x + 2 * dx} {y + 2 * dy} {0.0052m + i * 0.0001m}"));
			x += dx;
			y += dy;
		}
		layout.Add(FormattableString($"MagicPearl {x} {y + 0.4f}"));
		Boot(layout.ToArray());
		Do("Campaign");
		// saveCurrentLevel is set after Campaign but before the intro wait, and this run ends in
		// Credits.
		Game.saveCurrentLevel = 51;
		Do("wait 3.5");
		for (int i = 1; i <= 15; i++)
		{
			string direction = i % 2 == 0 ? "RightActivated" : "DownActivated";
			// From the second crystal the direction alternates, so the extra press turns her
			// first.
			if (i > 1) Do(direction);
			Do("InteractActivated", direction, "InteractActivated");
		}
		Assert.Contains("Crystals 15/15", Drawn);
		Assert.False(Find("ElecField").collider.enabled);
		// 15 × 1500 + 25000 = 47500.
		Assert.Equal(15 * 1500 + 25000, Game.totalScore);

		Do("UpActivated", "InteractActivated");
		Assert.Contains("Blue Magic Pearl\n+50000", Drawn);
		int score = Game.totalScore;
		float timeLeft = Game.totalTime;
		Do("wait 4.5");
		// The three achievements pay 35000 each after the pearl.
		Assert.Equal(score + 3 * 35000, Game.totalScore);
		foreach (string name in new[] { "AchLife 1", "AchTime 1", "AchPearl 1" })
		{
			AchievementControl badge = Find(name).GetComponent<AchievementControl>();
			Assert.Equal(badge.shownPosition, badge.transform.position);
		}
		Do("wait 3.5");
		Assert.Contains("CONGRATULATIONS!", Drawn);
		Do("wait 3");
		Assert.Contains("Time Bonus", Drawn);
		Do("wait 14");
		Assert.Equal("Credits", Scene);
		Assert.Equal(score + 3 * 35000 + 10 * (int)timeLeft, Game.totalScore);
	}

	/// <summary>
	/// Invariant formatting keeps "." as the decimal separator whatever the host culture, so the
	/// layout text parses the same.
	/// </summary>
	static string FormattableString(System.FormattableString text) { return System.FormattableString.Invariant(text); }

	[Theory]
	[InlineData(45, 1, false, 52)]
	[InlineData(45, 0, false, 46)]
	[InlineData(52, 1, false, 46)]
	[InlineData(1, 0, true, 2)]
	public void CompletedLevelRoutesOnAfterTheBonus(int level, int threeItems, bool clockRunsOut, int next)
	{
		Boot(null, ("CurrentLevel", level), ("ThreeItemAch", threeItems));
		Do("ContinueGame", "wait 3.5");
		Game.totalTime = 3;
		// A 7 s wait runs the 3 s clock down to 0.
		if (clockRunsOut) Do("wait 7");
		int score = Game.totalScore;

		Game.StartCompletedLevel();
		// Otherwise the 3 s left give a time bonus of 10 × 3 = 30.
		Do("wait 11");
		Assert.Equal("Level" + next, Scene);
		Assert.Equal(next, PlayerPrefs.GetInt("CurrentLevel"));
		// A clock that ran out to 0 gives no time bonus.
		Assert.Equal(score + 25000 + (clockRunsOut ? 0 : 30), PlayerPrefs.GetInt("CurrentScore"));
	}
}
