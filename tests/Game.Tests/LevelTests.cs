/*
 * Plays levels and single game scripts with the engine's frame stepping and checks each one's
 * state at a chosen game time. WaveTests run whole levels, some from wave tables written as
 * episode 9 files beside the program, until groups, the boss and the stopped background appear.
 * EnemyTests spawn an enemy from the scene's pool and hit it with player bullets to follow health,
 * deaths, pickups and reuse. MovementTests and ParallaxTests build bare objects with one script
 * each and trace its numbers over Run calls.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests : GameTest
{
	[Fact]
	public void TheLevelsWavesSpawnGroupByGroupWithTheirMovementThenTheBossComesAndTheBackgroundStops()
	{
		GameScene scene = Level(1);
		TextAsset file = (TextAsset)Resources.Load("E1L1", typeof(TextAsset));
		// Sums, over each tab- or newline-separated cell of E1L1, the digit at index 3: for a cell
		// 1:(2C->V) that is 2, the group's enemy count. Every cell must be at least four
		// characters long, and the sum is what GroundEnemyCount must reach by the time the boss
		// comes.
		int total = file.text.Split('\n', '\t').Sum(cell => cell[3] - '0');
		Assert.True(RunUntil(() => Constant.GroundEnemyCount > 0, 10));
		EnemyScript first = scene.spawner.GetComponentsInChildren<EnemyScript>()[0];
		Assert.Equal("ZigzagRight", first.GetComponent<RandomMovement>().source.name);
		Assert.True(RunUntil(() => scene.waves.airEnemies.Count > 0 && Constant.GroundEnemyCount == 3));
		Assert.Equal(Constant.EnemyType.Sucider, scene.waves.airEnemies.Peek().type);
		Assert.True(RunUntil(() => Object.FindObjectsOfType(typeof(SuciderMovementScript)).Length > 0));
		Assert.True(RunUntil(() => scene.boss.activeSelf, 60));
		Assert.Equal(total, Constant.GroundEnemyCount);
		Assert.Contains("boss has : 2", log);
		Assert.False(scene.boss.transform.Find("MidLeft").gameObject.activeSelf);
		EnvironmentControllerScript scenery = (EnvironmentControllerScript)Object.FindObjectsOfType(typeof(EnvironmentControllerScript))[0];
		// Once the boss is out, the scenery neither spawns nor creates pieces, and BOSS_STOPTIME
		// plus 0.1 s later the background's SPEED is 0.
		Assert.False(scenery.isSpawning || scenery.isCreating);
		Run(Constant.BOSS_STOPTIME + 0.1f);
		Assert.Equal(0, scene.background.GetComponent<ParallaxHandler>().SPEED);
	}

	[Fact]
	public void ANewPlayerGetsTheTutorialLevel()
	{
		Constant.CURRENT_EP = 2;
		GameScene.Load(2);
		Engine.Step();
		Assert.True(Constant.IS_TUTORIAL_ACTIVE);
		Assert.True(RunUntil(() => log.Contains("E2L0"), 15));
	}

	/// <summary>A played level whose wave table (episode 9) is written here, in episode 1's scene.</summary>
	static GameScene LevelFromTable(int level, string table)
	{
		// Resources.Load reads Resources/<name>.txt beside the program, so the table is written
		// there and the Resources folder must already exist. Marking the tutorial as played keeps
		// it from taking the level's place, and CURRENT_EP 9 with CURRENT_LVL picks the new file.
		File.WriteAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "E9L" + level + ".txt"), table);
		PreferenceManager.setHasTutorialPlayed();
		Constant.CURRENT_EP = 9;
		Constant.CURRENT_LVL = level;
		return GameScene.Load(1);
	}

	[Fact]
	public void EmptyCellsAndLoneCarriageReturnsAreSkipped()
	{
		// Row 1 is one cell, two empty cells and a lone carriage return; row 2 is one cell. The 2C
		// and 1L groups make three enemies with no error logged: two on TopToDown and one on
		// TopToDownLeft, compared sorted so spawn order does not matter.
		GameScene scene = LevelFromTable(1, "1:(2C->V)\t\t\r\n1:(1L->V)");
		Assert.True(RunUntil(() => Constant.GroundEnemyCount == 3, 20));
		Assert.DoesNotContain(log, l => l.StartsWith("ERROR"));
		Assert.Equal(new[] { "TopToDown", "TopToDown", "TopToDownLeft" }, scene.spawner.GetComponentsInChildren<RandomMovement>().Select(m => m.source.name).OrderBy(n => n));
	}

	[Fact]
	public void GroundAndSeaColumnsSpawnTheirGroupsAndTheNextWaveFollows()
	{
		// Split on tabs, row 1 fills columns 1, 5 and 9 and row 2 fills column 1, four enemies in
		// all; the ground and sea prefab lists are given the air prefabs so every column spawns
		// from the same list.
		GameScene scene = LevelFromTable(2, "1:(1C->V)\t\t\t\t1:(1L->V)\t\t\t\t1:(1R->V)\n1:(1C->V)");
		scene.waves.groundEnemyPrefabs = scene.waves.seaEnemyPrefabs = scene.waves.airEnemyPrefabs;
		Assert.True(RunUntil(() => Constant.GroundEnemyCount == 4, 30));
	}

	[Fact]
	public void TheTutorialGetsTheFirstLevelsBossWhenBossesComeFromOtherEpisodes()
	{
		// No table is written here, so the tutorial level plays. Its boss list holds only the
		// scene's boss, yet with bosses from other episodes allowed, the boss shown is another
		// object, named Boss1.
		GameScene scene = GameScene.Load(1);
		scene.waves.canHaveOtherEpisodeBosses = true;
		scene.waves.bosses = new[] { scene.boss };
		Assert.True(RunUntil(() => scene.waves.Boss != scene.boss && scene.waves.Boss.activeSelf, 60));
		Assert.Equal("Boss1", scene.waves.Boss.name);
	}
}

public class EnemyTests : GameTest
{
	GameScene scene;
	EnemyScript Enemy(Vector3 at, bool asteroid = false)
	{
		// The scene is loaded on the first call and reused after that. isAstroid is set on the
		// prefab, not on the copy, so it holds for each later spawn until changed.
		scene = scene ?? Level(1);
		scene.spawner.GetComponent<EnemyContaierHandler>().enabled = false;
		EnemyScript prefab = scene.waves.airEnemyPrefabs[1];
		prefab.isAstroid = asteroid;
		EnemyScript enemy = ObjectPool.Spawn(prefab, at);
		Engine.Step();
		return enemy;
	}

	PlayerBullet Hit(EnemyScript enemy)
	{
		PlayerBullet bullet = ObjectPool.Spawn(scene.playerBullet, enemy.transform.position);
		bullet.isPlayerBullet = true;
		Engine.Step();
		Engine.Step();
		return bullet;
	}

	[Fact]
	public void BulletsTakeHealthFlashTheEnemyAndTheKillCountsOnceThenItDiesAndGoes()
	{
		EnemyScript enemy = Enemy(new Vector3(240, 600, 0));
		Color color = enemy.GetComponent<tk2dSprite>().color;
		// A level-1 enemy dies on the third hit. After one hit its health is getEnemyHealth(1)
		// minus DEFAULT_DAMAGE and its colour has changed; after three, the death and streak
		// counts are 1 and the survival score is getEnemyHealth(1) / (1.5 × MIN_ENEMY_HEALTH) to 3
		// places.
		Assert.Equal(Constant.getEnemyHealth(1), enemy.CurrentHealth);
		Hit(enemy);
		Assert.Equal(Constant.getEnemyHealth(1) - PlayerBullet.DEFAULT_DAMAGE, enemy.CurrentHealth);
		Assert.NotEqual(color, enemy.GetComponent<tk2dSprite>().color);
		Assert.Equal(0, Constant.EnemyDeathCount);
		Hit(enemy);
		Hit(enemy);
		Assert.Equal(1, Constant.EnemyDeathCount);
		Assert.Equal(1, Constant.enemyDeathStreek);
		Assert.Equal(Constant.getEnemyHealth(1) / (Constant.MIN_ENEMY_HEALTH * 1.5f), Constant.enemySurvivalScore, 3);
		Assert.True(enemy.deathAnimation.gameObject.activeSelf);
		Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER", Social.reports.Select(r => r.Key));
		Run(0.15f);
		Assert.False(enemy.renderer.enabled);
		Run(0.2f);
		Assert.True(enemy == null);
	}

	[Fact]
	public void AStreakAboveTheManagersCountDropsAPickup()
	{
		EnemyScript enemy = Enemy(new Vector3(240, 600, 0));
		Constant.enemyDeathStreek = scene.spawner.GetComponent<PickUpManager>().streekCount;
		Hit(enemy);
		Hit(enemy);
		Run(0.6f);
		Assert.Single(Object.FindObjectsOfType(typeof(PickUpScript)));
		Assert.Equal(0, Constant.enemyDeathStreek);
	}

	[Fact]
	public void AnEnemyBelowTheScreenGoesAndAnAsteroidIsResetInPlace()
	{
		EnemyScript enemy = Enemy(new Vector3(240, -60, 0));
		Engine.Step();
		Assert.True(enemy == null);
		EnemyScript rock = Enemy(new Vector3(240, -60, 0), true);
		rock.CurrentHealth = 0;
		Engine.Step();
		Assert.True(rock != null && rock.collider.enabled);
		Assert.Equal(1, rock.GetComponent<tk2dSprite>().color.a);
		Assert.Equal(Constant.getEnemyHealth(1), rock.CurrentHealth);
	}

	[Fact]
	public void AKilledEnemyComesBackFromItsPoolWhole()
	{
		scene = Level(1);
		// Because a pool is made first, the killed enemy is kept inactive, and the next spawn
		// hands back the same object, whole again with its death animation hidden.
		ObjectPool.CreatePool(scene.waves.airEnemyPrefabs[1]);
		EnemyScript enemy = Enemy(new Vector3(240, 600, 0));
		Hit(enemy);
		Hit(enemy);
		Run(0.4f);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Same(enemy, Enemy(new Vector3(240, 600, 0)));
		Assert.Equal(Constant.getEnemyHealth(1), enemy.CurrentHealth);
		Assert.True(enemy.collider.enabled && enemy.renderer.enabled);
		Assert.False(enemy.deathAnimation.gameObject.activeSelf);
	}

	[Fact]
	public void EnemyRotateFollowTurnsTowardThePlayerAtItsLimit()
	{
		GameObject player = Build.Obj("Ship", null, 240, 100, 0, "Player");
		GameObject turret = Build.Obj("Turret", null, 240, 400);
		// The player is straight below the turret, so after 0.2 s it faces 180; with the player
		// moved straight right to (540, 400), the turret turns by 45 to 225, to the nearest
		// degree.
		Build.Add<EnemyRotateFollow>(turret, f => f.tolerance = 90);
		Run(0.2f);
		Assert.Equal(180, turret.transform.eulerAngles.z, 1);
		player.transform.position = new Vector3(540, 400, 0);
		Run(0.5f);
		Assert.Equal(180 + 45, turret.transform.eulerAngles.z, 0);
	}

	[Fact]
	public void TrackersFireFasterOnLevelsOneAndTwoAndByTheTimerOtherwise()
	{
		int[] levels = { 1, 2, 3 };
		float[] rates = { 1.5f, 1.2f, 0.25f };
		// Levels 1, 2 and 3 give rates of fire 1.5, 1.2 and 0.25. On levels 1 and 2 the gun fires
		// at once with the timer off; on level 3 the timer runs instead, turning Tracker2's gun on
		// within 2.1 s and off again 2 s later.
		for (int i = 0; i < 3; i++)
		{
			Constant.CURRENT_LVL = levels[i];
			GameObject tracker = Build.Obj("Tracker" + i);
			Cannon gun = Build.Add<Cannon>(tracker);
			TimeTriggerController timer = Build.Add<TimeTriggerController>(tracker);
			Build.Add<EnemyLevelControllerForTracker>(tracker);
			Engine.Step();
			Assert.Equal(rates[i], gun.rateOfFire);
			Assert.Equal(i == 2, timer.enabled);
			Assert.Equal(i < 2, gun.isTriggerOn);
		}
		Run(2.1f);
		Assert.True(GameObject.Find("Tracker2").GetComponent<Cannon>().isTriggerOn);
		Run(2);
		Assert.False(GameObject.Find("Tracker2").GetComponent<Cannon>().isTriggerOn);
	}
}

public class MovementTests : GameTest
{
	/// <summary>
	/// Makes one child per (x, y) pair, named P0, P2, P4 by array index; the count of numbers must
	/// be even, since an odd count reads past the end.
	/// </summary>
	static GameObject Path(params float[] xy)
	{
		GameObject path = Build.Obj("Path");
		for (int i = 0; i < xy.Length; i += 2) Build.Obj("P" + i, path, xy[i], xy[i + 1]);
		return path;
	}

	[Fact]
	public void RandomMovementFollowsItsPathInOrderAndTakesATimeChangeAsItRuns()
	{
		GameObject unit = Build.Obj("Unit", null, 0, 0);
		// The path runs (100,100), (100,300), (300,300) with a 0.5 s delay and 1 s per leg: the
		// unit is still at 0.45 s, at the first point at 0.55 s, and halfway up the first leg (y
		// about 200), turned to 90, at 1.0 s.
		RandomMovement move = Build.Add<RandomMovement>(unit, m => { m.source = Path(100, 100, 100, 300, 300, 300); m.delay = 0.5f; m.time = 1; m.startFromFirstPoint = true; m.overrideUpdateCallBack = true; m.rotateWithPath = true; m.rotationTolerance = 1000; });
		Run(0.45f);
		Assert.Equal(Vector3.zero, unit.transform.position);
		Run(0.1f);
		Assert.Equal(100, unit.transform.position.x);
		Assert.InRange(unit.transform.position.y, 100, 120);
		Run(0.45f);
		Assert.InRange(unit.transform.position.y, 195, 205);
		Assert.Equal(90, unit.transform.eulerAngles.z, 0);
		// Setting time to 0.25 mid-run takes effect at once: 0.2 s later the first leg is done and
		// the unit is partway along the second; by 1.5 s it is at the end and stays there.
		move.time = 0.25f;
		Run(0.2f);
		Assert.Equal(300, unit.transform.position.y, 2);
		Assert.InRange(unit.transform.position.x, 101, 299);
		Run(0.3f);
		Assert.Equal(new Vector3(300, 300, 0), unit.transform.position);
		Run(1);
		Assert.Equal(new Vector3(300, 300, 0), unit.transform.position);
	}

	[Fact]
	public void ThePathsWaypointsDriveTheTankBossesStates()
	{
		GameScene scene = Level(1);
		scene.spawner.SetActive(false);
		scene.player.mCannon.triggerOff();
		BossScript tank = scene.boss.GetComponent<BossScript>();
		tank.gameObject.SetActive(true);
		tank.startBoss(true, 10, 0);
		Cannon midLeft = Build.Get<Cannon>(tank, "MidLeft"), backLeft = Build.Get<Cannon>(tank, "BackLeft");
		tank.OnTriggerBoss();
		Assert.True(midLeft.isTriggerOn && !backLeft.isTriggerOn);
		Assert.True(RunUntil(() => backLeft.isTriggerOn, 10));
		Assert.True(RunUntil(() => !midLeft.isTriggerOn, 10));
		Assert.True(RunUntil(() => Build.Get<Cannon>(tank, "FrontRight").isTriggerOn && Build.Get<Cannon>(tank, "FrontMidLeft").isTriggerOn && Build.Get<Cannon>(tank, "BackRight").isTriggerOn, 60));
	}

	[Fact]
	public void SuicidersTurnTowardThePlayerAtTheirLimitAndFlyForward()
	{
		Build.Obj("Ship", null, 400, 400, 0, "Player");
		GameObject unit = Build.Obj("Unit", null, 100, 400);
		// The player is straight right of the unit, which starts at 90 and, with tolerance 90, is
		// at 45 after 0.5 s, having moved up and to the right.
		Build.Add<SuciderMovementScript>(unit, s => { s.speed = 1; s.tolerance = 90; });
		unit.transform.rotation = Quaternion.Euler(0, 0, 90);
		Run(0.5f);
		Assert.Equal(45, unit.transform.eulerAngles.z, 0);
		Assert.True(unit.transform.position.y > 400 && unit.transform.position.x > 100);
	}

	[Fact]
	public void TeleportersJumpPointToPointAndLoop()
	{
		GameObject unit = Build.Obj("Unit");
		Build.Add<TeleportScript>(unit, t => { t.delay = 1; t.loop = true; t.source = Path(10, 10, 20, 20); });
		float[] seen = new float[3];
		for (int i = 0; i < 3; i++) { Run(1.01f); seen[i] = unit.transform.position.x; }
		Assert.Equal(new float[] { 10, 20, 10 }, seen);
	}

	[Fact]
	public void SpritesFadeInAndOut()
	{
		GameObject unit = Build.Obj("Unit");
		tk2dSprite sprite = Build.Sprite(unit, "enemy");
		Build.Add<FadeInScript>(unit, f => f.fadeSpeed = 2);
		// With fadeSpeed 2, alpha is about 0.5 at 0.25 s and 1 by 0.75 s, when the component is
		// gone. FadeOutAllSprites does nothing while disabled and, once enabled, brings a child's
		// sprite to about 0.5 in 1 s.
		Run(0.25f);
		Assert.InRange(sprite.color.a, 0.45f, 0.55f);
		Run(0.5f);
		Assert.Equal(1, sprite.color.a);
		Assert.Null(unit.GetComponent<FadeInScript>());
		GameObject boss = Build.Obj("Boss");
		tk2dSprite part = Build.Sprite(Build.Obj("Part", boss), "bossPart");
		FadeOutAllSprites fade = Build.Add<FadeOutAllSprites>(boss, f => f.enabled = false);
		Run(1);
		Assert.Equal(1, part.color.a);
		fade.enabled = true;
		Run(1);
		Assert.InRange(part.color.a, 0.45f, 0.55f);
	}

	[Fact]
	public void SceneryMovesAndSpawnsUntilStoppedAndAsteroidsReset()
	{
		GameObject piece = GameObject.CreatePrefab("Cloud");
		EnvironmentControllerScript scenery = Build.Add<EnvironmentControllerScript>(Build.Obj("Scenery"), e => { e.pieces = new[] { piece }; e.piecesEp3 = new GameObject[0]; e.spawnInterval = 1; });
		// With spawnInterval 1 there is one piece by 1.01 s and a second by 2.06 s, the first
		// having moved down speed × 1.05 in between; after stopping, nothing moves or is added
		// over 2 s.
		Run(1.01f);
		Transform first = scenery.transform.GetChild(0);
		float y = first.position.y;
		Run(1.05f);
		Assert.Equal(2, scenery.transform.childCount);
		Assert.Equal(y - scenery.speed * 1.05f, first.position.y, 0);
		scenery.stopEnvironmentCreation();
		scenery.EnviromentSpawnEp3();
		y = first.position.y;
		Run(2);
		Assert.Equal(y, first.position.y);
		Assert.Equal(2, scenery.transform.childCount);

		GameScene scene = Level(4);
		EnemyScript rock = ObjectPool.Spawn(scene.waves.airEnemyPrefabs[0], new Vector3(50, 500, 0));
		AsteroidHandler3D asteroids = Build.Add<AsteroidHandler3D>(Build.Obj("AsteroidController"), a => a.asteroids = new[] { rock });
		Engine.Step();
		rock.transform.position = new Vector3(0, -500, 0);
		rock.collider.enabled = false;
		rock.gameObject.SetActive(false);
		asteroids.resetAsteroids();
		Assert.True(rock.gameObject.activeSelf && rock.collider.enabled);
		Assert.Equal(new Vector3(50, 500, 0), rock.transform.position);
	}

	[Fact]
	public void ATutorialHintShowsOnceAfterItsDelayAtItsTarget()
	{
		GameScene scene = GameScene.Load(1);
		TutorialHandler tutorial = GameObject.FindGameObjectWithTag(Constant.TAGS.tutorialHandler).GetComponent<TutorialHandler>();
		GameObject target = Build.Obj("Target", null, 100, 200);
		Engine.Step();
		// The same PICKUP_GET step is started twice with a 1 s delay: the hint is hidden at 0.9 s,
		// shown on the target at 1.1 s, logged only once, and hidden again after hintTime more.
		tutorial.StartCoroutine(tutorial.PerformTutorialStep(GameData.TutorialStep.PICKUP_GET, target, 1));
		tutorial.StartCoroutine(tutorial.PerformTutorialStep(GameData.TutorialStep.PICKUP_GET, target, 1));
		GameObject hint = tutorial.hints[(int)GameData.TutorialStep.PICKUP_GET];
		Run(0.9f);
		Assert.False(hint.activeSelf);
		Run(0.2f);
		Assert.True(hint.activeSelf);
		Assert.Equal(target.transform.position, hint.transform.position);
		Assert.Single(log.Where(l => l == "Tutorial step: PICKUP_GET"));
		Run(tutorial.hintTime);
		Assert.False(hint.activeSelf);

		TutorialScript score = Build.Add<TutorialScript>(Build.Obj("Score"));
		score.onDestroyBonus();
		score.onDestroyUnits();
		Assert.True(score.isBonusDestroyed);
		Assert.Equal(1, score.unitsDestroyed);
	}
}

public class ParallaxTests : GameTest
{
	ParallaxHandler Background(bool star, bool custom, bool stopAtOffset = false)
	{
		GameObject bg = Build.Obj("Background");
		Build.Add<Renderer>(bg);
		foreach (string child in new[] { "BulletContainer", "EnemySpawner", "SourceContainer" }) Build.Obj(child, bg, 10, 20);
		return Build.Add<ParallaxHandler>(bg, p => { p.SPEED = 0.4f; p.isStar = star; p.isCustomSpeed = custom; p.StopBGAtOrigonalOffset = stopAtOffset; p.isSeprateBossBG = stopAtOffset; });
	}

	[Fact]
	public void ItScrollsBySpeedHalvedForStarsAndQuarteredForCustomSpeed()
	{
		ParallaxHandler star = Background(true, true);
		Engine.Step();
		// Star and custom speed both apply after one step: 0.4 × ½ × ¼ = 0.05; after 1 s the
		// offset's y then reads 0.95.
		Assert.Equal(0.05f, star.SPEED, 4);
		Run(1);
		Assert.Equal(0.95f, star.textureOffset.y, 2);
	}

	[Fact]
	public void StopParallaxSlowsThenStopsAfterTheBossStopTime()
	{
		ParallaxHandler bg = Background(false, false);
		Run(0.5f);
		// stopParallax slows SPEED below 0.4, but not to 0, within 0.5 s; after another
		// BOSS_STOPTIME it is 0 and the offset no longer changes.
		bg.stopParallax();
		Run(0.5f);
		Assert.InRange(bg.SPEED, 0.01f, 0.4f * 0.99f);
		Run(Constant.BOSS_STOPTIME);
		Assert.Equal(0, bg.SPEED);
		float offset = bg.textureOffset.y;
		Run(1);
		Assert.Equal(offset, bg.textureOffset.y);
	}

	[Fact]
	public void AtItsOriginalOffsetTheBossBackgroundMovesDownKeepingItsContainers()
	{
		ParallaxHandler bg = Background(false, false, true);
		Run(0.1f);
		// With the boss-background flags the stop takes over 1 s and ends with the offset within
		// 0.02 of 0; 5.1 s later the background is at y -1500 while EnemySpawner stays at world
		// (10, 20).
		bg.stopParallax();
		Run(1);
		Assert.NotEqual(0, bg.SPEED);
		Assert.True(RunUntil(() => bg.SPEED == 0, 5));
		Assert.InRange(bg.textureOffset.y, 0, 0.02f);
		Run(5.1f);
		Assert.Equal(-1500, bg.transform.position.y, 0);
		Assert.Equal(new Vector3(10, 20, 0), bg.transform.Find("EnemySpawner").position);
	}

	[Fact]
	public void SpeedUpAndDownChangeTheSpeedAsWritten()
	{
		ParallaxHandler bg = Background(false, false);
		Engine.Step();
		bg.StartCoroutine(bg.SpeedUpParallex(3));
		Run(6);
		Assert.Equal(-0.375f, bg.SPEED, 3);
		Run(17);
		Assert.Equal(-0.125f, bg.SPEED, 3);
	}
}
