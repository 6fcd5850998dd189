/*
 * Checks the level objects: pickups with their score and counters, locked doors, chests, the wall
 * switch and the magic trap. Each layout puts objects on a 0.4 grid around the princess at the
 * origin, and every step is a move, turn or interact command.
 */
using UnityEngine;
using Xunit;

public class ObjectTests : GameTest
{
	[Fact]
	public void PickupsScoreCountAndVanish()
	{
		Boot(new[] { "Player 0 0", "KeyDoor 0.4 0", "Diamond 0.8 0", "Amulet 1.2 0", "Scroll 1.6 0", "Sandglass 2 0", "Sandglass 2.4 0" });
		Do("Campaign", "wait 5", "RightActivated");
		GameObject key = Find("KeyDoor");
		Do("RightActivated");
		// KeyDoor scores 150 and is deactivated at once; the later frames destroy it.
		Assert.Equal(150, Game.totalScore);
		Assert.Equal(1, Game.hasKeyDoor);
		Assert.False(key.active);
		Do("RightActivated", "RightActivated", "RightActivated");
		Assert.True(key == null);
		// 150 key + 300 diamond + 2000 amulet + 500 scroll = 2950, with four objects counted
		// toward the achievement.
		Assert.Equal(150 + 300 + 2000 + 500, Game.totalScore);
		Assert.Equal(1, Game.hasMagicScroll);
		Assert.Equal(4, Game.achievementObjectsNumber);

		// The sandglass adds 51 s on the clock's next tick, which also takes its second.
		float time = Game.totalTime;
		Do("RightActivated");
		// The sandglass scores 200, so 2950 + 200 = 3150, and the clock moves by 51 - 1 = 50.
		Assert.Equal(3150, Game.totalScore);
		Assert.Equal(time + 50, Game.totalTime);

		Game.totalTime = 1;
		Do("wait 1.5");
		// From 1 s the 1.5 s wait runs the clock out; the second sandglass then gives 0 + 51 - 1 =
		// 50, and the clock keeps ticking.
		Assert.True(Game.timeRunOut);
		Do("RightActivated");
		Assert.Equal(50, Game.totalTime);
		Do("wait 1");
		Assert.Equal(49, Game.totalTime);
	}

	[Fact]
	public void LockedDoorsNeedTheirKeyOrScroll()
	{
		Boot(new[] { "Player 0 0", "DoorLocked 0.4 0", "KeyDoor 0 -0.4", "DoorMagic 0.8 0" });
		// The first Right only turns her to the door; Interact without a key plays the locked
		// sound and the next Right is blocked.
		Do("Campaign", "wait 3.5", "RightActivated", "InteractActivated");
		Assert.Equal(1, Count("sound: lockedSound"));
		Do("RightActivated");
		Assert.Equal(At(0f, 0f), Position("Princess"));
		Assert.True(Find("DoorLocked").GetComponent<ObjectControl2>().closed.active);

		// Down twice and Up twice fetch the key and return; Right turns her to the door again, and
		// Interact spends the key.
		Do("DownActivated", "DownActivated", "UpActivated", "UpActivated", "RightActivated", "InteractActivated");
		Assert.Equal(1, Count("sound: openSound"));
		Assert.Equal(0, Game.hasKeyDoor);
		Do("RightActivated");
		Assert.Equal(At(0.4f, 0f), Position("Princess"));

		// Without a scroll, DoorMagic stays locked and blocks her.
		Do("InteractActivated", "RightActivated");
		Assert.Equal(2, Count("sound: lockedSound"));
		Assert.Equal(At(0.4f, 0f), Position("Princess"));
	}

	[Fact]
	public void ChestsOpenAndTheSwitchSlidesTheWallAway()
	{
		Boot(new[] { "Player 0 0", "Chest 0.4 0", "ChestLocked 0 -0.4", "KeyChest -0.4 0", "Switch 0 0.4", "Wall 1.2 1.2 0.0053" }, ("CurrentLevel", 9));
		Do("ContinueGame", "wait 3.5", "RightActivated", "InteractActivated");
		// An opened chest is turned 180 degrees about y and pays 150 coins.
		Assert.Equal(180f, Find("Chest").transform.eulerAngles.y);
		Assert.Contains("+150 coins", Drawn);
		Assert.Equal(150, Game.totalScore);

		Do("DownActivated", "InteractActivated");
		Assert.Equal(1, Count("sound: lockedSound"));
		// The key lies two cells left; she walks there and back, turns down and opens the locked
		// chest with it.
		Do("LeftActivated", "LeftActivated", "RightActivated", "RightActivated", "DownActivated", "InteractActivated");
		Assert.False(Find("ChestLocked").GetComponent<ObjectControl2>().closed.active);
		Assert.Equal(0, Game.hasKeyChest);

		Do("UpActivated", "InteractActivated");
		// The switch sets MovingWall sliding left, and it is gone one second later.
		Assert.True(Position("MovingWall").x < 1.2f);
		Do("wait 1");
		Assert.Null(Find("MovingWall"));
	}

	[Fact]
	public void MagicTrapIsSetPickedUpAndSpringsOnAKnight()
	{
		Boot(new[] { "Player 0 0", "TrapFlame -4.4 -4", "MagicCrystal 0 -0.4", "Knight 0.4 0" });
		Do("Campaign", "wait 3.5", "RightActivated", "InteractActivated");
		// The first Interact sets the Trap on her own cell; the second picks it back up, parking
		// it at -4, -4 with a slightly lower z.
		Assert.Equal(At(0f, 0f, 0.006f), Position("Trap"));
		Do("InteractActivated");
		Assert.Equal(At(-4f, -4f, 0.0059f), Position("Trap"));

		// Turned to the crystal below, two Interacts take it and put it back, so she holds no
		// crystal and the Trap stays parked.
		Do("DownActivated", "InteractActivated", "InteractActivated");
		Assert.False(Game.hasMagicCrystal);
		Assert.Equal(At(-4f, -4f, 0.0059f), Position("Trap"));

		// Facing the knight, Interact springs the trap: the flame sound plays once while the Trap
		// itself stays parked.
		Do("RightActivated", "RightActivated", "InteractActivated");
		Assert.Equal(1, Count("sound: trapFlameSound"));
		Assert.Equal(At(-4f, -4f, 0.0059f), Position("Trap"));
		Do("DestroyKnight");
		// DestroyKnight brings TrapFlame onto the knight's cell for about a second before it
		// returns.
		Assert.Equal(At(0.4f, 0f), Position("TrapFlame"));
		Do("wait 1");
		Assert.Equal(At(-4.4f, -4f), Position("TrapFlame"));
	}
}
