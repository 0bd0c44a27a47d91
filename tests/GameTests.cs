/*
 * Plays the Demo scene, entered by clicking level 0 in the menu. Checks the ship's firing, drag
 * movement and boundary, the pickups and their limits, ship changes, the shield's timeout and the
 * reward plane's drops.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Scene
{
	readonly Done_GameController game;

	public GameTests()
	{
		Run("click Level 0");
		// Done_GameController sets Instance in Awake, so it can only be read after the scene has
		// loaded.
		game = Done_GameController.Instance;
	}

	static Done_PlayerController Ship { get { return Program.Find<Done_PlayerController>(); } }

	[Fact]
	public void FireSpawnsAShotEachFireRate()
	{
		Run("fire on");
		Run("wait 1");
		// With playerFireRate 0.25, one second of holding fire is expected to leave four Shot0
		// copies. After release the count stays at four.
		Assert.Equal(4, Count("Shot0"));
		// The newest object is the last shot, placed at the spawn point.
		Assert.Equal(new Vector3(0, 0, 1).ToString(), Engine.objects.Last().transform.position.ToString());
		Assert.True(Ship.GetComponent<AudioSource>().isPlaying);
		Run("fire off");
		Run("wait 1");
		Assert.Equal(4, Count("Shot0"));
	}

	[Fact]
	public void BulletLevelsSetHazardsAndPickTheShot()
	{
		Run("fire on");
		foreach (var (level, shot, hazards) in new[] { (4, "Shot4", 12), (5, "Shot5", 14), (6, "Shot6", 17), (7, "Shot6", 0) })
		{
			game.moreBullet = level;
			game.hazardCount = 0;
			// 0.26 s is 13 frames, longer than the 0.25 fire rate, so each level fires before its
			// check.
			Run("wait 0.26");
			Assert.Equal(shot, Engine.objects.Last().name);
			Assert.Equal(hazards, game.hazardCount);
		}
	}

	[Fact]
	public void DragMovesAndRollsTheShip()
	{
		// One frame of "drag" is expected to move the ship to (0.8, 0, 0.4) and roll it to -4,
		// with tilt 4 and velocity x 1.
		Ship.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
		Run("drag 5 2.5");
		Assert.Equal(new Vector3(0.8f, 0, 0.4f).ToString(), Ship.transform.position.ToString());
		Assert.Equal(-4, Ship.transform.rotation.eulerAngles.z);
	}

	[Fact]
	public void DragStaysInsideTheBoundaryAtHeightZero()
	{
		Ship.transform.position = new Vector3(0, 3, 0);
		Run("drag 20 20");
		Run("wait 2");
		// Clamped to the boundary's xMax 6 and zMax 8, with the height brought down from 3 to 0.
		Assert.Equal(new Vector3(6, 0, 8).ToString(), Ship.transform.position.ToString());
		Run("drop");
		Run("drag -20 -20");
		Run("wait 2");
		Assert.Equal(new Vector3(-6, 0, -4).ToString(), Ship.transform.position.ToString());
	}

	[Fact]
	public void PickupsRaiseTheShip()
	{
		Run("hit MoreBullet");
		Assert.Equal(1, game.moreBullet);
		Assert.Equal("Max : 2", game.maxText.text);
		Run("hit GetCover");
		Assert.True(game.cover && Count("Shield") == 1);
		Run("hit FireRate");
		// One FireRate pickup takes 0.25 to 0.2.
		Assert.Equal(0.2f, game.playerFireRate, 5);
		Assert.Equal(0, Count("MoreBullet") + Count("GetCover") + Count("FireRate"));
	}

	[Fact]
	public void TheLabelStopsAtMax7()
	{
		game.moreBullet = 5;
		Run("hit MoreBullet");
		Assert.Equal("Max : 7", game.maxText.text);
		Run("hit MoreBullet");
		Assert.Equal(7, game.moreBullet);
		Assert.Equal("Max : 7", game.maxText.text);
	}

	[Fact]
	public void FireRateStopsDroppingAtOneTenth()
	{
		game.playerFireRate = 0.12f;
		Run("hit FireRate");
		// From 0.12, one pickup gives 0.07, and the next leaves it there.
		Assert.Equal(0.07f, game.playerFireRate, 5);
		Run("hit FireRate");
		Assert.Equal(0.07f, game.playerFireRate, 5);
	}

	[Fact]
	public void PickupChangesTheShip()
	{
		Ship.transform.position = new Vector3(2, 0, 1);
		for (int n = 10; n > 0; n--)
		{
			Run("hit Player" + n);
			// Picking up Player n leaves only playerShip[n - 1] active, at the old ship's
			// position.
			Assert.Equal(new[] { n - 1 }, Enumerable.Range(0, 10).Where(i => game.playerShip[i].activeSelf));
			Assert.Equal(new Vector3(2, 0, 1).ToString(), Ship.transform.position.ToString());
			Assert.Equal(0, Count("Player" + n));
		}
		Assert.Equal(0, Count("Shield"));
	}

	[Fact]
	public void ChangeWithCoverShowsTheNewShipsShield()
	{
		Run("hit GetCover");
		Run("hit Player5");
		Assert.True(game.playerShip[4].transform.GetChild(0).gameObject.activeInHierarchy);
	}

	[Fact]
	public void ShieldTimesOut()
	{
		Run("hit GetCover");
		Run("wait 6.9");
		Assert.True(game.cover && Count("Shield") == 1);
		Run("wait 0.2");
		Assert.False(game.cover);
		Assert.Equal(0, Count("Shield"));
	}

	[Fact]
	public void FirstBulletDropsAReward()
	{
		var plane = Program.Find<RewardPlane>();
		Func<GameObject> dropped = () => Assert.Single(Engine.objects, go => go.activeInHierarchy && plane.reward.Any(r => r.tag == go.tag));
		Run("shoot");
		Assert.Equal(plane.transform.position.ToString(), dropped().transform.position.ToString());
		// The dropped reward is the entry at the current shipNo.
		Assert.Equal(plane.reward[game.shipNo].tag, dropped().tag);
		Run("shoot");
		dropped();
	}

	[Fact]
	public void RewardPlaneIgnoresOtherTagsAndNeverDropsTheCurrentShip()
	{
		var plane = Program.Find<RewardPlane>();
		// Only MoreBullet and GetCover remain. The ship's collider is untagged and must drop
		// nothing.
		plane.reward = plane.reward.Take(2).ToArray();
		plane.gameObject.SendMessage("OnTriggerEnter", Ship.GetComponent<Collider>());
		Assert.Equal(0, Count("MoreBullet") + Count("GetCover"));
		Run("shoot");
		Assert.Equal(1, Count("GetCover"));
		Assert.Equal(1, game.shipNo);
	}
}
