/*
 * Exercises the player's ship inside a quiet level, covering flight input, cannon patterns, lasers
 * and clusters, damage from bullets, enemies and asteroids, the HUD, pickups, bombs and side
 * weapons. ShipTests holds the scene and main cannon that Open fills in, so every test calls Open
 * before touching scene or gun. Preferences that shape the starting ship are set before Open
 * wherever the test checks that starting state. These include the plane, bought bombs and the
 * chosen secondary weapon. Helpers spawn pooled bullets and air enemies, and tests then advance
 * time with Engine.Step or Run and assert positions, counts and values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests : GameTest
{
	protected GameScene scene;
	protected Cannon gun;

	/// <summary>
	/// The plane is stored before the level loads, so the level builds that plane's ship. The quiet
	/// level has its spawner off, so no waves interfere, and gun is the player's main cannon.
	/// </summary>
	protected void Open(Constant.PlayerPlane plane = Constant.PlayerPlane.Plane1)
	{
		PreferenceManager.setSelectedPlane(plane);
		scene = QuietLevel();
		gun = scene.player.mCannon;
	}

	/// <summary>
	/// Collects every live PlayerBullet, whether fired by the player or by enemies. Tests recycle
	/// these before a volley so that counts start from zero.
	/// </summary>
	protected static PlayerBullet[] Bullets() { return Object.FindObjectsOfType(typeof(PlayerBullet)).Cast<PlayerBullet>().ToArray(); }

	protected PlayerBullet Shot(PlayerBullet prefab, Vector3 at, bool byPlayer)
	{
		// Takes the bullet from the pool at the given point. With byPlayer false it counts as
		// enemy fire and can hit the ship.
		PlayerBullet b = ObjectPool.Spawn(prefab, at);
		b.isPlayerBullet = byPlayer;
		return b;
	}

	protected EnemyScript Enemy(int id, Vector3 at)
	{
		// Ids are 1-based, so id 1 is the first air prefab. The step lets the new enemy run its
		// first frame before the test moves it or hits it.
		EnemyScript e = ObjectPool.Spawn(scene.waves.airEnemyPrefabs[id - 1], at);
		Engine.Step();
		return e;
	}
}

public class FlyAndShootTests : ShipTests
{
	[Fact]
	public void ATapOnTheShipNudgesItUpAndADragMovesItByTheDeltaInsideTheScreen()
	{
		Open();
		Vector3 start = scene.ship.transform.position;
		// A press at the ship's own position counts as a tap and lifts the ship 75 units.
		Input.SetMouse(true, start);
		Engine.Step();
		Assert.Equal(start.y + 75, scene.ship.transform.position.y, 2);
		// Dragging by (30, -20) moves the ship by that delta from where the tap left it, so y ends
		// at start + 75 - 20 = start + 55.
		Input.SetMouse(true, start + new Vector3(30, -20, 0));
		Engine.Step();
		Assert.Equal(start.x + 30, scene.ship.transform.position.x, 1);
		Assert.Equal(start.y + 55, scene.ship.transform.position.y, 2);
		// A point far outside the screen clamps the ship to 32 units inside the right and bottom
		// edges.
		Input.SetMouse(true, new Vector3(5000, -5000, 0));
		Engine.Step();
		Assert.Equal(Constant.SCREEN_WIDTH - 32, scene.ship.transform.position.x, 1);
		Assert.Equal(32, scene.ship.transform.position.y, 1);
	}

	[Fact]
	public void EachJetFliesItsSpriteAndCannonPattern()
	{
		// Plane3 must give the WAVE pattern at 84 degrees and the upgraded rate of fire, and its
		// shadow child shows the same sprite as the ship.
		Open(Constant.PlayerPlane.Plane3);
		Assert.Equal("player_02U2", scene.ship.GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.Equal("player_02U2", scene.ship.transform.Find("Shadow").GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.Equal(Constant.Bullet_Pattern.WAVE, gun.mBulletPattern);
		Assert.Equal(84, gun.angleOfFire);
		Assert.Equal(PreferenceManager.getUpgradedRateOfFire(), gun.rateOfFire);
	}

	[Theory]
	[InlineData(Constant.Bullet_Pattern.STRAIGHT, 1)]
	[InlineData(Constant.Bullet_Pattern.STRAIGHT, 2)]
	[InlineData(Constant.Bullet_Pattern.STRAIGHT, 3)]
	[InlineData(Constant.Bullet_Pattern.STRAIGHT, 4)]
	[InlineData(Constant.Bullet_Pattern.STRAIGHT, 5)]
	[InlineData(Constant.Bullet_Pattern.STRAIGHT, 6)]
	[InlineData(Constant.Bullet_Pattern.CIRCULAR, 4)]
	[InlineData(Constant.Bullet_Pattern.FOLLOW, 3)]
	[InlineData(Constant.Bullet_Pattern.SPIRAL, 3)]
	[InlineData(Constant.Bullet_Pattern.WAVE, 3)]
	[InlineData(Constant.Bullet_Pattern.OCCILATING, 2)]
	public void EveryPatternFiresItsBulletsAndTheyFlyUp(Constant.Bullet_Pattern pattern, int count)
	{
		Open();
		// Automatic fire is stopped and a second passes, so no scheduled volley adds bullets to
		// the count.
		gun.triggerOff();
		Run(1);
		// The enemy gives FOLLOW bullets a target. It is spawned before the leftover bullets are
		// recycled.
		Enemy(1, new Vector3(240, 700, 0));
		foreach (PlayerBullet b in Bullets()) b.Recycle();
		Engine.Step();
		gun.mBulletPattern = pattern;
		gun.numberOfBullets = count;
		gun.CircularArcAngle = 60;
		// Fire is sent once, so exactly one volley of count bullets exists afterwards.
		gun.SendMessage("Fire");
		PlayerBullet[] shots = Bullets();
		Assert.Equal(count, shots.Length);
		float[] before = shots.Select(b => b.transform.position.y).ToArray();
		Run(0.1f);
		// SPIRAL bullets are left out of the upward check; every other pattern must rise within
		// 0.1 s.
		for (int i = 0; i < count; i++)
			if (pattern != Constant.Bullet_Pattern.SPIRAL) Assert.True(shots[i].transform.position.y > before[i], pattern + " bullet " + i + " did not fly up");
		// Four bullets over a 60 degree arc centred on straight up sit 20 degrees apart, at 60,
		// 80, 100 and 120.
		if (pattern == Constant.Bullet_Pattern.CIRCULAR)
			Assert.Equal(new[] { 60f, 80f, 100f, 120f }, shots.Select(b => Mathf.Round(b.transform.eulerAngles.z)).OrderBy(a => a));
		// The oscillating bullets' magnitudes must cancel, so their sum is zero.
		if (pattern == Constant.Bullet_Pattern.OCCILATING)
			Assert.Equal(0, shots.Sum(b => b.GetComponent<BulletOccilation>().magnitude));
	}

	[Fact]
	public void WithNothingToFollowShotsFlyStraightUpAndAGunSwitchedOffAndOnFiresAgain()
	{
		Open(Constant.PlayerPlane.Plane2);
		gun.triggerOff();
		Run(1);
		gun.mBulletPattern = Constant.Bullet_Pattern.FOLLOW;
		gun.numberOfBullets = 1;
		// A second cannon at (100, 100) fires one player bullet after a 0.1 s delay. After 0.15 s
		// that shot plus the gun's single volley make two bullets.
		CannonForPrefabBullet cannon = Build.Add<CannonForPrefabBullet>(Build.Obj("PrefabCannon", null, 100, 100), c => { c.bulletPrefab = scene.playerBullet; c.isPlayerBullet = true; c.numberOfBullets = 1; c.startDelay = 0.1f; c.rateOfFire = 1; });
		foreach (PlayerBullet b in Bullets()) b.Recycle();
		gun.SendMessage("Fire");
		cannon.triggerOn();
		Run(0.15f);
		PlayerBullet[] shots = Bullets();
		Assert.Equal(2, shots.Length);
		// At least one of the two bullets must carry the Fire1 sprite.
		Assert.Contains(shots, b => b.SpriteId == (int)Constant.BulletSprite.Fire1);
		float[] before = shots.Select(b => b.transform.position.y).ToArray();
		Run(0.1f);
		// With nothing to follow, both shots must climb and point at 90 degrees.
		for (int i = 0; i < 2; i++)
			Assert.True(shots[i].transform.position.y > before[i] && Mathf.Round(shots[i].transform.eulerAngles.z) == 90);

		// Both guns are switched off while armed, kept off for 1.2 s, cleared of leftover bullets
		// and then switched on again. Each must fire anew: the prefab cannon at x 100 and the
		// ship's gun at x 240.
		gun.triggerOn();
		gun.gameObject.SetActive(false);
		cannon.gameObject.SetActive(false);
		Run(1.2f);
		foreach (PlayerBullet b in Bullets()) b.Recycle();
		gun.gameObject.SetActive(true);
		cannon.gameObject.SetActive(true);
		gun.triggerOn();
		cannon.triggerOn();
		Run(0.6f);
		Assert.Contains(Bullets(), b => b.transform.position.x == 100);
		Assert.Contains(Bullets(), b => b.transform.position.x == 240);
	}

	[Fact]
	public void AResizingLaserStopsAtWhatItTouchesAndGrowsBackWhenThatIsGone()
	{
		Open();
		GameObject beam = Build.Obj("Beam", null, 240, 100);
		// The beam's box is 20 by 400 with its centre 200 above the object, so it reaches from y
		// 100 up to y 500. That overlaps the part's box, which spans y 250 to 550.
		Build.Box(beam, 20, 400).center = new Vector3(0, 200, 0);
		Build.Add<Rigidbody>(beam);
		PlayerBullet laser = Build.Add<PlayerBullet>(beam, l => { l.isLaser = l.isPlayerBullet = l.shouldResizeLazer = true; });
		GameObject part = Build.Obj("Part", null, 240, 400);
		Build.Box(part, 100, 300);
		// A boss part with plenty of health stays in place as the obstacle.
		Build.Add<Boss5PartCollosion>(part, p => p.health = 1000);
		Run(0.5f);
		float longest = 0;
		// While the part blocks it, the largest y scale over 20 frames must stay between 0.5 and
		// 0.55, about half the beam's full length.
		for (int i = 0; i < 20; i++) { Engine.Step(); longest = Mathf.Max(longest, beam.transform.localScale.y); }
		Assert.InRange(longest, 0.5f, 0.55f);
		// Once the part is inactive, the beam returns to full scale 1 within 0.2 s.
		part.SetActive(false);
		Run(0.2f);
		Assert.Equal(1, beam.transform.localScale.y);
	}

	[Fact]
	public void ALaserStaysWithItsCannonAndAClusterBurstsRoundACircle()
	{
		Open();
		gun.triggerOff();
		Run(1);
		gun.mBulletPattern = Constant.Bullet_Pattern.LASER;
		gun.SendMessage("Fire");
		// The LASER pattern creates one laserInstace, which must keep its position while 0.5 s
		// pass.
		Assert.True(gun.laserInstace.isLaser);
		Vector3 at = gun.laserInstace.transform.position;
		Run(0.5f);
		Assert.Equal(at, gun.laserInstace.transform.position);

		// The cluster shell rises, then passes its 0.3 s explosion time (0.2 + 0.12 = 0.32 s). It
		// is destroyed and leaves six player bullets 360 / 6 = 60 degrees apart.
		ClusterBullet cluster = Build.Add<ClusterBullet>(GameObject.CreatePrefab("Cluster"), c => c.itemPrefab = scene.playerBullet);
		gun.clusterPrefab = cluster;
		gun.clusterItemCount = 6;
		gun.clusterExplosionTime = 0.3f;
		gun.mBulletPattern = Constant.Bullet_Pattern.CLUSTER;
		gun.SendMessage("Fire");
		ClusterBullet shell = (ClusterBullet)Object.FindObjectsOfType(typeof(ClusterBullet))[0];
		float y = shell.transform.position.y;
		Run(0.2f);
		Assert.True(shell.transform.position.y > y);
		Run(0.12f);
		// Comparing with null is true for a destroyed Unity object.
		Assert.True(shell == null);
		// The laser from the first half is still live, so it is excluded from the item count.
		PlayerBullet[] items = Bullets().Where(b => b != gun.laserInstace).ToArray();
		Assert.Equal(6, items.Length);
		Assert.Equal(new[] { 0f, 60f, 120f, 180f, 240f, 300f }, items.Select(b => Mathf.Round(b.transform.eulerAngles.z)).OrderBy(a => a));
	}

	[Fact]
	public void BulletPickupsRaiseTheBulletCountTwice()
	{
		Open();
		DTO.Pickup more = new DTO.Pickup { mType = Constant.PICK_UP.BULLET };
		// One bullet pickup sets the count to 6, and two more set it to 9.
		scene.player.pickUpUpgrade(more);
		Assert.Equal(6, gun.numberOfBullets);
		scene.player.pickUpUpgrade(more);
		scene.player.pickUpUpgrade(more);
		Assert.Equal(9, gun.numberOfBullets);
	}

	[Fact]
	public void ThePrefabBulletCannonAndTheBulletFactoryFireFromTheBulletData()
	{
		Open();
		GameObject go = Build.Obj("PrefabCannon", null, 100, 100);
		// With a 0.1 s start delay, 0.2 s gives one volley of four SPIRAL bullets.
		CannonForPrefabBullet cannon = Build.Add<CannonForPrefabBullet>(go, c => { c.bulletPrefab = scene.playerBullet; c.isPlayerBullet = true; c.mBulletPattern = Constant.Bullet_Pattern.SPIRAL; c.numberOfBullets = 4; c.startDelay = 0.1f; c.rateOfFire = 5; });
		int before = Bullets().Length;
		cannon.triggerOn();
		Run(0.2f);
		Assert.Equal(before + 4, Bullets().Length);

		BulletFactory factory = Build.Add<BulletFactory>(Build.Obj("Factory"), f => f.playerBullet = scene.playerBullet);
		// getBullet with id 1 and true gives a bullet whose data is named Fire1 and which counts
		// as enemy fire.
		PlayerBullet bullet = factory.getBullet(1, true);
		Assert.Equal("Fire1", bullet.MetaInfo.name);
		Assert.True(bullet.IsEnemyBullet);
	}
}

public class PlayerHitTests : ShipTests
{
	/// <summary>
	/// Current health, read afresh on each use.
	/// </summary>
	float Health { get { return scene.health.getCurrentHealth(); } }

	[Fact]
	public void EnemyBulletsCostTheShieldFirstThenHealthAndCoinBulletsAreCaught()
	{
		Open();
		// An enemy bullet on the ship costs its DAMAGE and is then removed or deactivated.
		PlayerBullet shot = Shot(scene.enemyBullet, scene.ship.transform.position, false);
		Run(0.05f);
		Assert.Equal(100 - shot.DAMAGE, Health, 0);
		Assert.True(shot == null || !shot.gameObject.activeSelf);

		// With the shield up, the next hit comes off the shield, which ends at 90. Health stays at
		// the 90 left by the first hit.
		scene.health.enableSheild();
		Shot(scene.enemyBullet, scene.ship.transform.position, false);
		Run(0.05f);
		Assert.Equal(90, Health, 0);
		Assert.Equal(90, scene.health.getCurrentSheild());

		// A coin bullet is caught: it leaves the shield unchanged and adds one coin once
		// saveCapturedCoins runs.
		PlayerBullet coin = Shot(scene.enemyBullet, scene.ship.transform.position, false);
		coin.isCoin = true;
		Run(0.05f);
		Assert.Equal(90, scene.health.getCurrentSheild());
		scene.health.saveCapturedCoins();
		Assert.Equal(1, PreferenceManager.GetCoins());
	}

	[Fact]
	public void ALaserHurtsForAsLongAsItTouches()
	{
		Open();
		PlayerBullet laser = Shot(scene.enemyBullet, scene.ship.transform.position, false);
		// A laser is not removed on contact and keeps hurting; one second costs between 27.5 and
		// 31 health.
		laser.isLaser = true;
		Run(1);
		Assert.InRange(100 - Health, 27.5f, 31);
		Assert.True(laser.gameObject.activeSelf);

		// In the tutorial, the same laser must not lower health over another second.
		Constant.IS_CURRENTLY_PLAYING_TUTORIAL = true;
		float before = Health;
		Run(1);
		Assert.True(Health >= before);
	}

	[Fact]
	public void AirUnitsSuicidersAndAsteroidsHurtByTheirDamage()
	{
		Open();
		// Enemy 1 dropped on the ship costs NORMALENEMY_HIT_DAMAGE, and its collider is switched
		// off.
		EnemyScript air = Enemy(1, new Vector3(240, 700, 0));
		air.transform.position = scene.ship.transform.position;
		Run(0.05f);
		Assert.Equal(100 - Constant.NORMALENEMY_HIT_DAMAGE, Health, 0);
		Assert.False(air.collider.enabled);
		// Enemy 4 costs SUICIDER_HIT_DAMAGE on top. After resetHealth, an object tagged Asteroid
		// costs the same suicider damage from 100.
		Enemy(4, new Vector3(240, 700, 0)).transform.position = scene.ship.transform.position;
		Run(0.05f);
		Assert.Equal(100 - Constant.NORMALENEMY_HIT_DAMAGE - Constant.SUICIDER_HIT_DAMAGE, Health, 0);
		scene.health.resetHealth();
		GameObject rock = Build.Obj("Rock", null, 0, 0, 0, "Asteroid");
		Build.Box(rock, 30, 30);
		rock.transform.position = scene.ship.transform.position;
		Run(0.05f);
		Assert.Equal(100 - Constant.SUICIDER_HIT_DAMAGE, Health, 0);
	}

	[Fact]
	public void TheHudShowsTheHealthAfterAHitAndTheBombsLeftAfterTheBombButton()
	{
		// Bombs are bought before Open so the HUD starts at 2.
		PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Bomb, 2);
		Open();
		TextMesh health = scene.gui.transform.Find("Health").GetComponent<TextMesh>(), bombs = scene.gui.transform.Find("Bombs").GetComponent<TextMesh>();
		Assert.Equal("100", health.text);
		Shot(scene.enemyBullet, scene.ship.transform.position, false);
		Run(0.05f);
		Assert.True(Health < 100);
		// The health text shows health truncated to an integer.
		Assert.Equal(((int)Health).ToString(), health.text);
		Assert.Equal("2", bombs.text);
		// Clicking the bomb button spends one bomb, and the text drops to 1.
		scene.gui.transform.Find("BtnBomb").GetComponent<tk2dButton>().Click();
		Run(0.05f);
		Assert.Equal("1", bombs.text);
	}

	[Fact]
	public void AStoredShieldRisesWhenTheShieldIsGoneAndHealthRegenerates()
	{
		Open();
		// With two stored shields and no active shield, a hit leaves health at 100, raises a
		// shield and leaves one stored.
		PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Shield, 2);
		Shot(scene.enemyBullet, scene.ship.transform.position, false);
		Run(0.05f);
		Assert.Equal(100, Health);
		Assert.Equal(1, Constant.SHEILD_INVETORY_COUNT);
		Assert.True(scene.health.getCurrentSheild() > 0);

		// The 200 damage costs no health, since 30 more leave exactly 70. Health then regenerates
		// about one point per second, from 70 to roughly 73 after 3 s, and is back to 100 within
		// 40 s.
		scene.health.damagePlayer(200);
		scene.health.damagePlayer(30);
		Assert.Equal(70, Health, 0);
		Run(3);
		Assert.InRange(Health, 72.5f, 73.5f);
		Run(40);
		Assert.Equal(100, Health);
	}

	[Fact]
	public void AtZeroHealthTheFailScreenOpensOnceWithTheCaughtCoinsSaved()
	{
		Open();
		// One coin is caught first. Then 95 damage leaves 5, and the next enemy bullet finishes
		// the ship.
		PlayerBullet coin = Shot(scene.enemyBullet, scene.ship.transform.position, false);
		coin.isCoin = true;
		Run(0.05f);
		scene.health.damagePlayer(95);
		PlayerBullet last = Shot(scene.enemyBullet, scene.ship.transform.position, false);
		Run(0.05f);
		// Further damage after death must not open a second result screen. The caught coin is
		// saved and the game is paused.
		scene.health.damagePlayer(50);
		Assert.True(scene.control.isLevelCompleteFailShown);
		Assert.False(scene.control.isWon);
		Assert.Single(scene.root.GetComponentsInChildren<LevelCompleteScript>());
		Assert.Equal(1, PreferenceManager.GetCoins());
		Assert.True(Constant.isPaused());
	}
}

public class PickupTests : ShipTests
{
	[Fact]
	public void APickupShowsItsKindsSpriteIsThrottledAndIsCaughtByTheShip()
	{
		Open();
		PickUpManager manager = scene.spawner.GetComponent<PickUpManager>();
		// A huge deltaTimeForPickup throttles pickups, so the second call shows nothing and only
		// the pickup at x 100 exists.
		manager.deltaTimeForPickup = 100;
		manager.showPickUp(false, new Vector3(100, 700, -5));
		manager.showPickUp(false, new Vector3(300, 700, -5));
		PickUpScript pickup = (PickUpScript)Assert.Single(Object.FindObjectsOfType(typeof(PickUpScript)));
		Assert.Equal(100, pickup.transform.position.x);
		DTO.Pickup given = pickup.mPickUp;
		// A secondary weapon upgrade uses the weapon type name as its sprite; other kinds use
		// spriteNameForType.
		string sprite = given.isSecondaryWeaponUpgrade ? given.mSecondaryWeaponType.ToString() : manager.spriteNameForType(given.mType);
		Assert.Equal(sprite, pickup.transform.Find("spinner").GetComponent<tk2dSprite>().CurrentSprite.name);
		float y = pickup.transform.position.y;
		Run(0.5f);
		// The pickup drifts down over 0.5 s.
		Assert.True(pickup.transform.position.y < y);

		// Its content is swapped for 7 cash and it is placed on the ship. Catching it destroys it
		// and stores the cash.
		pickup.mPickUp = new DTO.Pickup { mType = Constant.PICK_UP.Cash, mValue = 7 };
		pickup.transform.position = scene.ship.transform.position;
		Run(0.05f);
		Assert.True(pickup == null);
		Assert.Equal(7, PreferenceManager.GetCash());
	}

	[Fact]
	public void EachKindApplies()
	{
		Open();
		PlayerEntity ship = scene.player;
		// Coins add their value. A health pickup gives 20, from 50 to 70. A bomb adds one to the
		// stored count and to the HUD.
		ship.pickUpUpgrade(new DTO.Pickup { mType = Constant.PICK_UP.Coins, mValue = 25 });
		Assert.Equal(25, PreferenceManager.GetCoins());
		scene.health.damagePlayer(50);
		ship.pickUpUpgrade(new DTO.Pickup { mType = Constant.PICK_UP.Health });
		Assert.Equal(70, scene.health.getCurrentHealth(), 0);
		ship.pickUpUpgrade(new DTO.Pickup { mType = Constant.PICK_UP.Bomb });
		Assert.Equal(1, PreferenceManager.GetWeaponCount(Constant.Player_Secondary_Weapon_Type.Bomb));
		Assert.Equal("1", scene.gui.transform.Find("Bombs").GetComponent<TextMesh>().text);
		// The first shield pickup fills the shield to MAX_PLAYER_SHEILD. A second one, with the
		// shield up, goes into stored inventory.
		ship.pickUpUpgrade(new DTO.Pickup { mType = Constant.PICK_UP.Shield });
		Assert.Equal(Constant.MAX_PLAYER_SHEILD, scene.health.getCurrentSheild());
		ship.pickUpUpgrade(new DTO.Pickup { mType = Constant.PICK_UP.Shield });
		Assert.Equal(1, Constant.SHEILD_INVETORY_COUNT);
		// A bomb weapon upgrade adds another bomb, taking the count from 1 to 2.
		ship.pickUpUpgrade(new DTO.Pickup { isSecondaryWeaponUpgrade = true, mSecondaryWeaponType = Constant.Player_Secondary_Weapon_Type.Bomb });
		Assert.Equal(2, PreferenceManager.GetWeaponCount(Constant.Player_Secondary_Weapon_Type.Bomb));
	}

	[Fact]
	public void WeaponPickupsLastBonusTimeSpanThenTheChosenWeaponReturns()
	{
		Open();
		PlayerEntity ship = scene.player;
		Cannon left = ship.mSecondryCannon1.gun, right = ship.mSecondryCannon2.gun;
		// Both side guns start with their triggers off.
		Assert.False(left.isTriggerOn || right.isTriggerOn);
		// A laser upgrade arms only the left side gun with the LASER pattern. After one second its
		// beam is active, and after bonusTimeSpan more both trigger and beam are off.
		ship.pickUpUpgrade(new DTO.Pickup { isSecondaryWeaponUpgrade = true, mSecondaryWeaponType = Constant.Player_Secondary_Weapon_Type.Lazer });
		Assert.True(left.isTriggerOn && !right.isTriggerOn);
		Assert.Equal(Constant.Bullet_Pattern.LASER, left.mBulletPattern);
		Run(1);
		Assert.True(left.laserInstace.gameObject.activeSelf);
		Run(ship.mSecondryCannon1.bonusTimeSpan);
		Assert.False(left.isTriggerOn);
		Assert.False(left.laserInstace.gameObject.activeSelf);

		// Wingmen appear and fire bullets more than 50 units left of the ship, then vanish when
		// the bonus time runs out.
		ship.pickUpUpgrade(new DTO.Pickup { isSecondaryWeaponUpgrade = true, mSecondaryWeaponType = Constant.Player_Secondary_Weapon_Type.Wingmen });
		Assert.True(ship.wingmen.activeSelf);
		Run(1);
		Assert.Contains(Bullets(), b => b.transform.position.x < scene.ship.transform.position.x - 50);
		Run(ship.mSecondryCannon1.bonusTimeSpan);
		Assert.False(ship.wingmen.activeSelf);
	}

	[Fact]
	public void ChosenWingmenStayWhenAWingmenBonusRunsOut()
	{
		// Choosing Wingmen before Open shows them from the start. A Wingmen bonus ending, checked
		// 0.5 s past bonusTimeSpan, must leave them shown.
		Constant.secondaryWeaponType = Constant.Player_Secondary_Weapon_Type.Wingmen;
		Open();
		Assert.True(scene.player.wingmen.activeSelf);
		scene.player.pickUpUpgrade(new DTO.Pickup { isSecondaryWeaponUpgrade = true, mSecondaryWeaponType = Constant.Player_Secondary_Weapon_Type.Wingmen });
		Run(scene.player.mSecondryCannon1.bonusTimeSpan + 0.5f);
		Assert.True(scene.player.wingmen.activeSelf);
	}
}

public class BombTests : ShipTests
{
	[Fact]
	public void ABombIsSpentKillsTheEnemiesOnScreenAndFlashesTheLightOnce()
	{
		Open();
		Light light = GameObject.Find("Directional light").GetComponent<Light>();
		// The starting intensity is the baseline the flash must return to.
		float intensity = light.intensity;
		PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Bomb, 1);
		// One bought bomb kills both on-screen enemies within 0.2 s, counts two deaths, spends the
		// bomb and brightens the light. The light is back at its baseline after 1.5 s, by which
		// time both enemies are destroyed.
		EnemyScript a = Enemy(1, new Vector3(100, 600, 0)), b = Enemy(3, new Vector3(400, 300, 0));
		scene.player.fireBomb();
		Run(0.2f);
		Assert.False(a.collider.enabled || b.collider.enabled);
		Assert.Equal(2, Constant.EnemyDeathCount);
		Assert.Equal(0, PreferenceManager.GetWeaponCount(Constant.Player_Secondary_Weapon_Type.Bomb));
		Assert.True(light.intensity > intensity);
		Run(1.5f);
		Assert.Equal(intensity, light.intensity);
		Assert.True(a == null && b == null);

		// With no bombs left, fireBomb creates no PlayerBomb.
		scene.player.fireBomb();
		Run(0.1f);
		Assert.Empty(Object.FindObjectsOfType(typeof(PlayerBomb)));
	}

	[Fact]
	public void SecondaryFireStartsAndStopsTheChosenWeapon()
	{
		// LaserBurst chosen before Open starts only the left side gun. Stopping and starting
		// secondary fire then turns both on, with three bullets per left volley.
		Constant.secondaryWeaponType = Constant.Player_Secondary_Weapon_Type.LaserBurst;
		Open();
		Cannon left = scene.player.mSecondryCannon1.gun;
		Assert.True(left.isTriggerOn);
		Assert.False(scene.player.mSecondryCannon2.gun.isTriggerOn);
		scene.player.stopSecondaryFire();
		Assert.False(left.isTriggerOn);
		scene.player.startSecondaryFire();
		Assert.True(left.isTriggerOn && scene.player.mSecondryCannon2.gun.isTriggerOn);
		Assert.Equal(3, left.numberOfBullets);
	}

	[Fact]
	public void TheSideGunThatTheShipSilencesFiresNoBeam()
	{
		// With Lazer chosen, exactly one active laser exists after 3 s and it belongs to the left
		// gun; the right gun never made one.
		Constant.secondaryWeaponType = Constant.Player_Secondary_Weapon_Type.Lazer;
		Open();
		Run(3);
		PlayerBullet beam = Assert.Single(Bullets(), b => b.isLaser && b.gameObject.activeSelf);
		Assert.Same(scene.player.mSecondryCannon1.gun.laserInstace, beam);
		Assert.Null(scene.player.mSecondryCannon2.gun.laserInstace);
	}
}
