/*
 * Plays boss fights in the game's own scenes by stepping the engine and shooting the boss with
 * pooled player bullets. StartBoss loads a level, turns off the ship's collider and cannon, runs
 * until the wave manager's boss is active and stores it in the shared scene field.
 * DestroyPartByPart then reads that field and keeps a bullet on every open part until a condition
 * holds. The remaining tests check part counts, the win sequence, each boss's phases, lasers,
 * spawners, wrecks, colours and survival.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
	GameScene scene;

	/// <summary>
	/// setUp sees the boss before the first step, so parts it adds exist when the fight begins; the
	/// cannon is stopped only after that step, so the player's own fire does not wear the boss
	/// down.
	/// </summary>
	GameObject StartBoss(int episode, int level, System.Action<GameObject> setUp = null)
	{
		scene = Level(episode, level);
		if (setUp != null) setUp(scene.boss);
		scene.ship.GetComponent<Collider>().enabled = false;
		Engine.Step();
		scene.player.mCannon.triggerOff();
		// Allows up to 90 s of game time for the waves to end; scene.boss is then replaced, as the
		// boss shown can be another object than the scene's.
		Assert.True(RunUntil(() => scene.waves.Boss.activeSelf, 90));
		scene.boss = scene.waves.Boss;
		return scene.boss;
	}

	/// <summary>Shoots every open part of the boss until the result screen shows.</summary>
	bool DestroyPartByPart(System.Func<bool> done = null, float seconds = 60)
	{
		done = done ?? (() => scene.control.isLevelCompleteFailShown);
		return RunUntil(() =>
		{
			// Parts are looked up again on every check, so parts that open later are shot once
			// they are active with their collider on.
			foreach (Boss5PartCollosion part in scene.boss.GetComponentsInChildren<Boss5PartCollosion>())
				if (part.gameObject.activeInHierarchy && part.GetComponent<Collider>().enabled)
				{
					PlayerBullet b = ObjectPool.Spawn(scene.playerBullet, part.transform.position);
					b.isPlayerBullet = true;
				}
			return done();
		}, seconds);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	public void EachEpisodesBossStartsAtTheLevelsDifficultyAndFallsPartByPart(int episode)
	{
		GameObject boss = StartBoss(episode, 3);
		// The boss comes after the last wave: no wave is sent once it has started.
		Assert.False(RunUntil(() => scene.waves.airEnemies.Count > 0, 8));
		int open = boss.GetComponentsInChildren<Boss5PartCollosion>().Count(p => p.gameObject.activeInHierarchy && p.GetComponent<Collider>().enabled);
		// Open parts at the start, indexed by episode - 1: episode 4 shows 4, episode 5 shows 6.
		int[] expected = { 2, 3, 3, 4, 6 };
		Assert.Equal(expected[episode - 1], open);
		int parts = 0;
		System.Action counted = () => parts++;
		Boss5PartCollosion.onPartDestroyedEvent += counted;
		TankPartCollision.onPartDestroyedEvent += counted;
		// The events are static, so the handler is removed in finally, even when the fight fails,
		// and cannot count parts in later tests.
		try
		{
			Assert.True(DestroyPartByPart());
		}
		finally
		{
			Boss5PartCollosion.onPartDestroyedEvent -= counted;
			TankPartCollision.onPartDestroyedEvent -= counted;
		}
		Assert.True(scene.control.isWon);
		// Episode 1 must lose exactly 2 parts; the others at least as many as were open, up to 9,
		// as more open during the fight: episode 3 passes with 3 to 9.
		if (episode == 1) Assert.Equal(2, parts);
		else Assert.InRange(parts, expected[episode - 1], 9);
		Assert.Single(scene.ship.GetComponents<RandomMovement>());
		Assert.Contains(Constant.Sounds.BOSSEXPLODE.ToString(), Constant.getSoundManager().GetComponent<AudioSource>().played.Select(c => c.name));
		Assert.False(boss.activeSelf);
	}

	[Fact]
	public void TheLastPartFliesTheShipOutWithoutFireOrHitsAndOpensTheWonScreen()
	{
		StartBoss(2, 1);
		scene.ship.GetComponent<Collider>().enabled = true;
		// An enemy-pool bullet flagged as a coin and put on the ship; after two steps it has been
		// picked up, giving the coin total of 1 checked below.
		PlayerBullet coin = ObjectPool.Spawn(scene.enemyBullet, scene.ship.transform.position);
		coin.isCoin = true;
		Engine.Step();
		Engine.Step();
		Assert.True(DestroyPartByPart(() => scene.ship.GetComponent<RandomMovement>() != null, 30));
		Assert.False(scene.ship.GetComponent<Collider>().enabled);
		Assert.False(scene.control.enabled);
		Assert.False(scene.player.mCannon.isTriggerOn);
		Assert.Equal(1, PreferenceManager.GetCoins());
		float y = scene.ship.transform.position.y;
		Run(1);
		Assert.True(scene.ship.transform.position.y > y + 100);
		Assert.True(RunUntil(() => scene.control.isLevelCompleteFailShown, 5));
		Assert.True(scene.control.isWon);
		Assert.True(scene.root.GetComponentsInChildren<LevelCompleteScript>()[0].CompleteDialog.activeSelf);
	}

	[Fact]
	public void TheTankHidesGunsByDifficultyAndNeedsOnePartFewerThanItsGuns()
	{
		StartBoss(1, 5);
		Assert.Contains("boss has : 4", log);
		Assert.False(scene.boss.transform.Find("FrontLeft").gameObject.activeSelf);
		Assert.True(scene.boss.transform.Find("MidRight").gameObject.activeSelf);
	}

	[Fact]
	public void ATankPartLeftPastTheCountEndsTheLevelNoSecondTime()
	{
		// Gives the Barrel child a 40 by 40 box and a TankPartCollision of 60 health before the
		// first step, an extra part for the tank.
		StartBoss(1, 3, boss =>
		{
			GameObject barrel = boss.transform.Find("Barrel").gameObject;
			Build.Box(barrel, 40, 40);
			Build.Add<TankPartCollision>(barrel, p => p.health = 60);
		});
		Assert.Contains("boss has : 2", log);
		Assert.True(DestroyPartByPart());
		Assert.Single(log, l => l.Contains("LEVEL COMPLETE"));
		Assert.Single(scene.ship.GetComponents<RandomMovement>());
	}

	[Fact]
	public void TheThirdBossOpensBandsAndItsOuterGunsAsTheInnerOnesFall()
	{
		BossUSScript boss = StartBoss(3, 7).GetComponent<BossUSScript>();
		Run(7.1f);
		Assert.Equal(5, boss.colliders.Count(c => c.enabled));
		Assert.True(boss.Sides[1].gameObject.activeSelf);
		Assert.False(boss.Left[1].gameObject.activeSelf);
		// With 0.1 health one bullet destroys the first left gun; 1.2 s later it compares equal to
		// null, the next two left guns and collider 5 are open, and the right side is still
		// closed.
		boss.Left[0].GetComponent<Boss5PartCollosion>().health = 0.1f;
		ObjectPool.Spawn(scene.playerBullet, boss.Left[0].transform.position).isPlayerBullet = true;
		Run(1.2f);
		Assert.True(boss.Left[0] == null);
		Assert.True(boss.Left[1].gameObject.activeSelf && boss.Left[2].gameObject.activeSelf && boss.colliders[5].enabled);
		Assert.False(boss.Right[1].gameObject.activeSelf);
	}

	[Fact]
	public void ThePyramidFiresLasersAfterTheirDelaySpawnsSuicidersAtFourPartsAndOpensItsBodyLast()
	{
		BossPyramidScript boss = StartBoss(5, 3).GetComponent<BossPyramidScript>();
		// The first laser is off at 3.05 s and on by 4.15 s, so its start falls between; a second
		// later its x scale is within 0.15 of 1.
		Run(3.05f);
		Assert.False(boss.lasers[0].laserInstace.gameObject.activeSelf);
		Run(1.1f);
		Assert.True(boss.lasers[0].laserInstace.gameObject.activeSelf);
		Run(1);
		Assert.InRange(boss.lasers[0].laserInstace.transform.localScale.x, 0.85f, 1.15f);
		Boss5PartCollosion[] parts = boss.GetComponentsInChildren<Boss5PartCollosion>().Where(p => p.name.StartsWith("Part")).ToArray();
		for (int i = 0; i < 3; i++) { parts[i].health = 0.1f; ObjectPool.Spawn(scene.playerBullet, parts[i].transform.position).isPlayerBullet = true; Run(0.1f); }
		Run(2.5f);
		Assert.NotEmpty(Object.FindObjectsOfType(typeof(SuciderMovementScript)));
		Assert.False(boss.mainBody.enabled);
		for (int i = 3; i < 6; i++) { parts[i].health = 0.1f; ObjectPool.Spawn(scene.playerBullet, parts[i].transform.position).isPlayerBullet = true; Run(0.1f); }
		Assert.True(boss.mainBody.enabled && boss.mainBodyGuns.activeSelf);
	}

	[Fact]
	public void TheLaserPartCyclesGrowShakeShrinkAndHideUntilStopped()
	{
		GameObject beam = Build.Obj("Beam", active: false);
		beam.transform.localScale = new Vector3(0, 1, 1);
		PlayerBullet laser = Build.Add<PlayerBullet>(beam);
		BossLaserPartController part = Build.Add<BossLaserPartController>(Build.Obj("LaserPart"), l => { l.laserInstace = laser; l.startDelay = 1; l.activeTime = 2; });
		Engine.Step();
		part.StartLaser();
		// From StartLaser: off at 0.9 s, on at 2.1 s near full width, off at 4.8 s, on at 6.9 s;
		// within 5 s of StopLaser it is off.
		Run(0.9f);
		Assert.False(beam.activeSelf);
		Run(1.2f);
		Assert.True(beam.activeSelf);
		Assert.InRange(beam.transform.localScale.x, 0.85f, 1.15f);
		Run(2.7f);
		Assert.False(beam.activeSelf);
		Run(2.1f);
		Assert.True(beam.activeSelf);
		part.StopLaser();
		Run(5);
		Assert.False(beam.activeSelf);
	}

	[Fact]
	public void SpawnersSendSuicideWavesAndEnemiesOneASecond()
	{
		scene = Level(1);
		scene.spawner.SetActive(false);
		EnemyScript prefab = scene.waves.airEnemyPrefabs[3];
		GameObject at = Build.Obj("Spawn", null, 400, 600);
		BossSuciderSpawner suiciders = Build.Add<BossSuciderSpawner>(at, s => { s.objectToSpawn = prefab; s.spawnPostion = at.transform; s.startDelay = 0.5f; });
		Engine.Step();
		// With a 0.5 s delay and StartSpawning(2): one enemy by 0.6 s, two by 0.8 s, and no
		// suicider flying until 1.6 s.
		suiciders.StartSpawning(2);
		Run(0.6f);
		Assert.Single(Object.FindObjectsOfType(typeof(EnemyScript)));
		Run(0.2f);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(EnemyScript)).Length);
		Assert.Empty(Object.FindObjectsOfType(typeof(SuciderMovementScript)));
		Run(0.8f);
		Assert.NotEmpty(Object.FindObjectsOfType(typeof(SuciderMovementScript)));
		suiciders.StopSpawning();
		Object.Destroy(at);
		Run(0.1f);

		Build.Add<Animation>(prefab.gameObject);
		int before = Object.FindObjectsOfType(typeof(EnemyScript)).Length;
		Build.Add<BossEnemySpawnerScript>(Build.Obj("Left", null, 50, 500), s => { s.airEnemyPrefabs = prefab; s.isRight = false; });
		Run(1.05f);
		Run(1.05f);
		// Only enemies under a parent named New Game Object are kept, which leaves out the first
		// spawner's; both must be mirrored to x scale -1 and play BossEnemySpawnRightAnim at speed
		// 0.75.
		EnemyScript[] spawned = Object.FindObjectsOfType(typeof(EnemyScript)).Cast<EnemyScript>().Where(e => e.transform.parent != null && e.transform.parent.name == "New Game Object").ToArray();
		Assert.Equal(2, spawned.Length);
		Assert.Equal(-1, spawned[0].transform.parent.localScale.x);
		Assert.Equal("BossEnemySpawnRightAnim", spawned[0].GetComponent<Animation>().playing);
		Assert.Equal(0.75f, spawned[0].GetComponent<Animation>()["BossEnemySpawnRightAnim"].speed);
	}

	[Fact]
	public void DestroyedPartsShowTheirWreckAndBossColoursFollowTheLevel()
	{
		StartBoss(2, 1);
		Boss5PartCollosion part = scene.boss.GetComponentsInChildren<Boss5PartCollosion>().First(p => p.gameObject.activeInHierarchy);
		part.health = 0.1f;
		ObjectPool.Spawn(scene.playerBullet, part.transform.position).isPlayerBullet = true;
		Run(0.1f);
		Assert.Equal("bossPartDes", part.GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.Null(part.GetComponent<Cannon>());

		// With CURRENT_LVL 2 and colours white then red, the hull turns red as soon as the tank is
		// activated, with no step between.
		Constant.CURRENT_LVL = 2;
		GameObject tank = Build.Obj("Tank", active: false);
		tk2dSprite hull = Build.Sprite(tank, "boss");
		Build.Add<BossColorContoller>(tank, c => c.groups = new[] { new SpriteGroupColorPerLevel { sprites = new[] { hull }, colors = new[] { Color.white, Color.red } } });
		tank.SetActive(true);
		Assert.Equal(Color.red, hull.color);
	}

	[Fact]
	public void InSurvivalTheWavesStartAgainAfterTheBoss()
	{
		Constant.isSurvival = true;
		StartBoss(3, 1);
		// Cleared so the E3L1 line found below comes from the waves sent after the boss, not from
		// the first load.
		log.Clear();
		Assert.True(DestroyPartByPart(() => Constant.BossKilledCount == 1));
		Assert.False(scene.control.isLevelCompleteFailShown);
		Assert.True(RunUntil(() => log.Contains("E3L1"), 10));
	}
}
