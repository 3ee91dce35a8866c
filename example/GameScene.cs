// The engine's part: the gameplay scene and its prefabs, as the level's Unity scene would hold them,
// with blank placeholder sprites under the names the game uses.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public class GameScene
{
	public static readonly string[] SpriteNames = {
		"player", "player_02U1", "player_02U2", "player_02U3", "Shield", "Bomb", "cash-icon", "icon-coins", "Level-Failed", "medal-gold",
		"bombPickup", "coins", "cash", "shield", "health", "coin", "None", "Wingmen", "LaserBurst", "Lazer",
		"enemy", "explosion", "hit", "boss", "bossPart", "bossPartDes", "thruster", "button", "star", "cloud" };

	public GameObject root, ship, gui, spawner, boss, background, resultPrefab, pausePanel;
	public PlayerControlScript control;
	public PlayerEntity player;
	public PlayerCollisionScript health;
	public EnemyContaierHandler waves;
	public PauseScript pause;
	tk2dSpriteCollectionData bullets;
	tk2dSpriteAnimation deathClips;
	public PlayerBullet playerBullet, enemyBullet;
	public HitAnimationHandler hit;

	/// <summary>Loads the level scene of the episode (1 to 5) into an empty world.</summary>
	public static GameScene Load(int episode)
	{
		tk2dSpriteCollectionData.Default = Collection(SpriteNames);
		Engine.BeginScene();
		GameScene scene = new GameScene();
		scene.Make(episode);
		Engine.EndScene();
		return scene;
	}

	void Make(int episode)
	{
		bullets = Collection("LaserShotGreen", "Fire1", "Boss10Fire2");
		deathClips = new tk2dSpriteAnimation();
		deathClips.clips = new[] { new tk2dSpriteAnimationClip { name = "Death", fps = 12, frames = new[] {
			new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame { eventInfo = "DisbleRenderOfParent" },
			new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame { eventInfo = "AnimationEnded" } } },
			new tk2dSpriteAnimationClip { name = "FlameAnimation", fps = 12, frames = new[] { new tk2dSpriteAnimationFrame() } } };
		playerBullet = BulletPrefab("PlayerBullet");
		enemyBullet = BulletPrefab("EnemyBullet");
		GameObject hitPrefab = GameObject.CreatePrefab("Hit");
		Sprite(hitPrefab, "hit");
		hit = Add<HitAnimationHandler>(hitPrefab);

		Add<Camera>(Obj("tk2dCamera", null, 240, 400, -100));
		root = Obj("Root");
		Add<Light>(Obj("Directional light", root));
		resultPrefab = ResultScreen();
		background = Obj("Background", null, 240, 400, 50);
		Add<Renderer>(background);
		foreach (string child in new[] { "BulletContainer", "EnemySpawner", "SourceContainer" }) Obj(child, background);
		GameObject cloud = GameObject.CreatePrefab("Cloud");
		Sprite(cloud, "cloud");
		EnvironmentControllerScript environment = Add<EnvironmentControllerScript>(Obj("Environment", null, 0, 0, 40), e => { e.pieces = new[] { cloud }; e.piecesEp3 = new[] { cloud }; });
		ParallaxHandler parallax = Add<ParallaxHandler>(background, p => p.enviromentController = environment);
		control = Add<PlayerControlScript>(root, c => { c.LevelCompleteFail = resultPrefab; c.LevelCompleteFailSurvival = resultPrefab; c.background = background; });
		gui = Obj("GUI");
		HUDHandler hud = Add<HUDHandler>(gui, h => { h.healthText = Text(gui, "Health"); h.bombCountText = Text(gui, "Bombs"); h.shieldCountText = Text(gui, "Shields"); });
		Ship(hud);
		Set(control, "Player", player);
		hud.player = health;
		Button(gui, "BtnBomb", ship, "fireBomb");
		Button(gui, "BtnShield", gui, "onSheildPressed");
		PauseMenu();

		GameObject hints = Obj("TutorialHandler", null, 0, 0, 0, Constant.TAGS.tutorialHandler);
		TutorialHandler tutorial = Add<TutorialHandler>(hints, t => t.hints = new[] { Obj("BossComing", hints, active: false), Obj("EnemyAttack", hints, active: false), Obj("PickupGet", hints, active: false) });
		GameObject pickup = GameObject.CreatePrefab("PickUp");
		Box(pickup, 50, 50);
		PickUpScript pickupScript = Add<PickUpScript>(pickup);
		Sprite(Obj("spinner", pickup), "coin");
		GameObject bombBlast = GameObject.CreatePrefab("PlayerBomb");
		Box(bombBlast, Constant.SCREEN_WIDTH, Constant.SCREEN_HEIGHT);
		Add<Rigidbody>(bombBlast);
		player.bombPrefab = Add<PlayerBomb>(bombBlast);

		Paths(Obj("ZigzagTeleport"), 100, 600, 380, 500, 100, 400, 380, 300);
		GameObject bossPath = Paths(Obj("BossSource"), 120, 620, 360, 620, 240, 680, 240, 560);
		boss = Boss(episode, bossPath);
		spawner = Obj("Spawner", null, 240, 900, 0, Constant.TAGS.ENEMY_SPAWNER);
		List<EnemyScript> air = new List<EnemyScript>();
		for (int id = 1; id <= 13; id++) air.Add(EnemyPrefab(id == 4 || id == 6 || id == 11 ? "SuciderAir" : "AirEnemy" + id, id != 4));
		waves = Add<EnemyContaierHandler>(spawner, e => {
			e.airEnemyPrefabs = air; e.groundEnemyPrefabs = new List<EnemyScript>(); e.seaEnemyPrefabs = new List<EnemyScript>();
			e.animationSources = MovePaths(); e.Boss = boss; e.EnvironmentScript = environment; e.ParallaxScript = parallax;
			e.tutorialHandler = tutorial; e.EnemyTypeSpeedUpParallex = -1; e.animationSpeed = 1.5f;
		});
		PickUpDataHandler pickupData = Add<PickUpDataHandler>(spawner);
		Add<PickUpManager>(spawner, p => { p.mPickUpPrefab = pickupScript; p.objPickUpDataHandler = pickupData; p.streekCount = 5; p.positionTopMiddle = new Vector3(240, 820, -5); });
	}

	PlayerBullet BulletPrefab(string name)
	{
		GameObject p = GameObject.CreatePrefab(name);
		Sprite(p, "LaserShotGreen", bullets);
		Box(p, 10, 20);
		Add<Rigidbody>(p);
		return Add<PlayerBullet>(p);
	}

	Cannon Gun(GameObject go, bool byPlayer, bool on = true)
	{
		return Add<Cannon>(go, c => {
			c.bulletPrefab = byPlayer ? playerBullet : enemyBullet; c.isPlayerBullet = byPlayer; c.isFiredByPlayer = byPlayer; c.isTriggerOn = on;
			c.mBulletPattern = Constant.Bullet_Pattern.STRAIGHT; c.angleOfFire = byPlayer ? 90 : 270; c.numberOfBullets = 1;
			c.rateOfFire = byPlayer ? 0.25f : 2f; c.bulletSpeed = byPlayer ? 10 : 4; c.startDelay = byPlayer ? 0.5f : 1.5f;
		});
	}

	void Ship(HUDHandler hud)
	{
		ship = Obj("Player", root, 240, 150, -10, Constant.TAG_PLAYER);
		Sprite(ship, "player");
		Box(ship, 50, 50);
		Add<Rigidbody>(ship);
		Sprite(Obj("Shadow", ship, 10, -10, 1), "player");
		tk2dSprite shield = Sprite(Obj("ShieldSprite", ship, 0, 0, -1), "Shield");
		Cannon main = Gun(Obj("Canon", ship, 0, 40), true);
		SecondaryCannon left = Add<SecondaryCannon>(Obj("SecondaryLeft", ship, -25, 10), s => s.gun = Gun(s.gameObject, true, false));
		SecondaryCannon right = Add<SecondaryCannon>(Obj("SecondaryRight", ship, 25, 10), s => s.gun = Gun(s.gameObject, true, false));
		GameObject wingmen = Obj("Wingmen", ship, active: false);
		Gun(Obj("WingmanLeft", wingmen, -60, -20), true, false).isFiredByPlayerClones = true;
		Gun(Obj("WingmanRight", wingmen, 60, -20), true, false).isFiredByPlayerClones = true;
		Add<WingMen>(wingmen);
		GameObject thruster = Obj("Thruster", ship, 0, -35);
		Sprite(thruster, "thruster");
		Bomb bomb = Add<Bomb>(ship);
		player = Add<PlayerEntity>(ship, e => { e.mCannon = main; e.mSecondryCannon1 = left; e.mSecondryCannon2 = right; e.mBomb = bomb; e.wingmen = wingmen; e.hudHandler = hud; });
		health = Add<PlayerCollisionScript>(ship, p => { p.hitAnimationPrefab = hit; p.sheildSprite = shield; p.Root = control; });
		Set(health, "cannon", main);
		Set(health, "sc1", left);
		Set(health, "sc2", right);
		GameObject flyOut = Paths(Obj("FlyOutPath", root), 240, 150, 240, 450, 240, 1100);
		Add<PlayerLevelEndingAnimation>(ship, a => { a.thruster = thruster; a.source = flyOut; });
	}

	void PauseMenu()
	{
		pausePanel = Obj("PausePanel", null, 240, 400, -90, active: false);
		Obj("BGWait", pausePanel, active: false);
		Add<PausePanelScript>(pausePanel);
		Button(pausePanel, "BtnResume", pausePanel, "onResumePressed");
		Button(pausePanel, "BtnMainMenu", pausePanel, "onMainMenuPressed");
		GameObject pauseButton = Obj("Pause");
		pause = Add<PauseScript>(pauseButton);
		Set(pause, "PausePanel", pausePanel);
		Button(gui, "BtnPause", pauseButton, "onPauseClicked");
	}

	EnemyScript EnemyPrefab(string name, bool armed)
	{
		GameObject p = GameObject.CreatePrefab(name);
		p.tag = "enemy";
		Sprite(p, "enemy");
		Add<Renderer>(p);
		Box(p, 48, 48);
		Add<Rigidbody>(p);
		GameObject death = Obj("Death", p, 0, 0, -1, active: false);
		Sprite(death, "explosion");
		tk2dSpriteAnimator animator = Add<tk2dSpriteAnimator>(death, a => a.Library = deathClips);
		Cannon gun = armed ? Gun(Obj("Gun", p, 0, -30), false) : null;
		return Add<EnemyScript>(p, e => { e.deathAnimation = animator; e.hitAnimationPrefab = hit; e.mCannon = gun; });
	}

	/// <summary>A path object whose children are the points (x, y pairs) in order.</summary>
	static GameObject Paths(GameObject path, params float[] xy)
	{
		for (int i = 0; i + 1 < xy.Length; i += 2) Obj("P" + i / 2, path, xy[i], xy[i + 1]);
		return path;
	}

	/// <summary>One path per move pattern, named after it; every path ends below the screen.</summary>
	static GameObject MovePaths()
	{
		GameObject sources = Obj("Sources");
		Dictionary<string, float[]> paths = new Dictionary<string, float[]> {
			{ "TopToDown", new float[] { 240, 850, 240, -100 } }, { "TopToDownLeft", new float[] { 120, 850, 120, -100 } },
			{ "TopToDownRight", new float[] { 360, 850, 360, -100 } }, { "DownToTop", new float[] { 240, 850, 240, 400, 240, -100 } },
			{ "DiagonalLeft", new float[] { 480, 850, 0, -100 } }, { "DiagonalRight", new float[] { 0, 850, 480, -100 } },
			{ "DiagonalLeftCurveOut", new float[] { 400, 850, 240, 400, 60, -100 } }, { "DiagonalRightCurveOut", new float[] { 80, 850, 240, 400, 420, -100 } },
			{ "LeftToRight", new float[] { -40, 700, 440, 500, 440, -100 } }, { "RightToLeft", new float[] { 520, 700, 40, 500, 40, -100 } },
			{ "Box", new float[] { 240, 850, 120, 600, 360, 600, 360, 300, 120, 300, 120, -100 } },
			{ "BoxLeft", new float[] { 160, 850, 60, 600, 260, 600, 260, 300, 60, 300, 60, -100 } },
			{ "BoxRight", new float[] { 320, 850, 220, 600, 420, 600, 420, 300, 220, 300, 220, -100 } },
			{ "Zigzag", new float[] { 240, 850, 100, 650, 380, 450, 100, 250, 380, 50, 240, -100 } },
			{ "ZigzagLeft", new float[] { 180, 850, 40, 650, 320, 450, 40, 250, 320, 50, 180, -100 } },
			{ "ZigzagRight", new float[] { 300, 850, 160, 650, 440, 450, 160, 250, 440, 50, 300, -100 } },
			{ "LShapeLeft", new float[] { 100, 850, 100, 300, 400, 300, 400, -100 } }, { "LShapeRight", new float[] { 380, 850, 380, 300, 80, 300, 80, -100 } },
			{ "Stay", new float[] { 240, 850, 240, 600, 240, 600, 240, -100 } }, { "StayLeft", new float[] { 120, 850, 120, 600, 120, 600, 120, -100 } },
			{ "StayRight", new float[] { 360, 850, 360, 600, 360, 600, 360, -100 } },
			{ "HorizontalDiagonalLeft", new float[] { 520, 700, 200, 500, -40, -100 } }, { "HorizontalDiagonalRight", new float[] { -40, 700, 280, 500, 520, -100 } },
		};
		foreach (KeyValuePair<string, float[]> p in paths) Paths(Obj(p.Key, sources), p.Value);
		return sources;
	}

	/// <summary>A destroyable boss part with its gun; closed (inactive, not hittable) when open is false.</summary>
	Cannon Part<T>(GameObject parent, string name, float x, float y, bool open = true) where T : Boss5PartCollosion
	{
		GameObject go = Obj(name, parent, x, y, -1, "BossPart", open);
		Sprite(go, "bossPart");
		Box(go, 40, 40, open);
		Add<T>(go, part => part.health = 60);
		return Gun(go, false, false);
	}

	GameObject Boss(int episode, GameObject path)
	{
		GameObject b = Obj("Boss" + episode, null, 240, 950, 0, "Boss", false);
		Sprite(b, "boss");
		Box(b, 160, 100, false);
		Add<Rigidbody>(b);
		Add<FadeOutAllSprites>(b).enabled = false;
		Add<RandomMovement>(b, m => { m.source = path; m.useSourceAsPath = false; m.delay = 3; m.time = 2; m.firstMoveTime = 3; });
		Cannon[] parts = new Cannon[7];
		switch (episode)
		{
			case 1:
				string[] guns = { "Barrel", "BackLeft", "BackRight", "MidLeft", "MidRight", "FrontLeft", "FrontRight", "FrontMidLeft", "FrontMidRight" };
				BossScript tank = Add<BossScript>(b, s => s.blastPrefab = hit);
				// The Barrel is a gun the tank fires (with its laser), not a part to destroy: no hit box.
				Set(tank, guns[0], Gun(Sprite(Obj(guns[0], b, -80, 30, -1), "bossPart").gameObject, false, false));
				for (int i = 1; i < guns.Length; i++) Set(tank, guns[i], Part<TankPartCollision>(b, guns[i], -80 + 20 * i, i % 2 == 0 ? 30 : -30));
				Set(tank, "ShadowSprite", Sprite(Obj("Shadow", b, 10, -10, 1), "boss"));
				Add<BossColorContoller>(b, c => c.groups = new[] { new SpriteGroupColorPerLevel { sprites = new[] { b.GetComponent<tk2dSprite>() }, colors = new[] { Color.white, new Color(1, 0.8f, 0.8f) } } });
				break;
			case 2:
			case 4:
				for (int i = 0; i < parts.Length; i++)
				{
					parts[i] = Part<Boss5PartCollosion>(b, "Part" + i, -90 + 30 * i, i % 2 == 0 ? 30 : -30, false);
					Boss9PartDestructionhandler wreck = Add<Boss9PartDestructionhandler>(parts[i].gameObject);
					wreck.spritesToSetAsDestroyed = new[] { parts[i].GetComponent<tk2dSprite>() };
				}
				if (episode == 2) Add<Boss2Script>(b, s => { s.parts = parts; s.blastPrefab = hit; });
				else Add<Boss4Script>(b, s => { s.parts = parts; s.blastPrefab = hit; });
				break;
			case 3:
				string[] names = { "Center0", "Left0", "Right0", "Sides0", "Sides1", "Left1", "Right1" };
				for (int i = 0; i < names.Length; i++) parts[i] = Part<Boss5PartCollosion>(b, names[i], -90 + 30 * i, i % 2 == 0 ? 30 : -30, false);
				Cannon center1 = Gun(Obj("Center1", parts[0].gameObject, 0, -20, 0, null, false), false, false);
				Cannon left2 = Gun(Obj("Left2", parts[5].gameObject, 0, -20, 0, null, false), false, false);
				Cannon right2 = Gun(Obj("Right2", parts[6].gameObject, 0, -20, 0, null, false), false, false);
				Add<BossUSScript>(b, s => {
					s.Center = new[] { parts[0], center1 }; s.Left = new[] { parts[1], parts[5], left2 }; s.Right = new[] { parts[2], parts[6], right2 };
					s.Sides = new[] { parts[3], parts[4] }; s.colliders = System.Array.ConvertAll(parts, p => p.collider); s.blastPrefab = hit;
				});
				foreach (Cannon part in parts) part.isTriggerOn = true;
				break;
			case 5:
				for (int i = 0; i < 6; i++) Part<Boss5PartCollosion>(b, "Part" + i, -100 + 40 * i, i % 2 == 0 ? 40 : -40).isTriggerOn = true;
				GameObject body = Obj("MainBody", b, 0, 0, -1, "BossPart");
				Box(body, 60, 60, false);
				Add<Boss5PartCollosion>(body, part => part.health = 60);
				GameObject bodyGuns = Obj("MainBodyGuns", b, 0, -40, 0, null, false);
				Gun(bodyGuns, false);
				EnemyScript sucider = EnemyPrefab("SuciderBossUnit", false);
				BossSuciderSpawner[] spawners = new BossSuciderSpawner[3];
				BossLaserPartController[] lasers = new BossLaserPartController[3];
				ParticleSystem[] particles = new ParticleSystem[3];
				for (int i = 0; i < 3; i++)
				{
					GameObject corner = Obj("Corner" + i, b, -120 + 120 * i, -60);
					spawners[i] = Add<BossSuciderSpawner>(corner, s => { s.objectToSpawn = sucider; s.spawnPostion = s.transform; s.startDelay = 1; });
					particles[i] = Add<ParticleSystem>(corner);
					GameObject beam = Obj("Laser" + i, corner, 0, -300, -1, null, false);
					Sprite(beam, "LaserShotGreen", bullets);
					Box(beam, 20, 600);
					beam.transform.localScale = new Vector3(0, 1, 1);
					PlayerBullet laser = Add<PlayerBullet>(beam, l => { l.isLaser = true; l.DAMAGE = 10; });
					lasers[i] = Add<BossLaserPartController>(corner, l => { l.laserInstace = laser; l.startDelay = 1 + i; });
				}
				Add<BossPyramidScript>(b, s => { s.mainBody = body.GetComponent<Collider>(); s.mainBodyGuns = bodyGuns; s.suciders = spawners; s.lasers = lasers; s.particles = particles; s.blastPrefab = hit; });
				break;
		}
		b.GetComponent<BaseBossScript>().Root = control;
		return b;
	}

	GameObject ResultScreen()
	{
		GameObject r = GameObject.CreatePrefab("LevelCompleteFail");
		Sprite(Obj("BGHeader", r), "button");
		GameObject win = Obj("WinTextPanel", r);
		foreach (string label in new[] { "1-ScoreValue", "2-BestScoreValue", "3-EnemyKilledValue", "4-BossKilledValue", "5-CoinsValue", "6-CashValue", "BossScoreValue", "HealthValue", "EnemyKilledValue", "TotalValue", "CashWonValue" })
			Text(win, label);
		GameObject stars = Obj("StarsPanel", r);
		for (int i = 1; i <= 3; i++) Sprite(Obj("Star" + i, stars), "star");
		GameObject complete = Obj("CompleteDialog", r, active: false);
		Add<LevelCompleteStoreScript>(complete, s => { s.weaponText = Text(complete, "Weapon"); s.stockText = Text(complete, "Stock"); });
		GameObject offer = Obj("DiscountOffer", r, active: false);
		Add<DiscountPanelScript>(offer, d => { d.planeSprite = Sprite(Obj("Plane", offer), "player"); d.priceText = Text(offer, "Price"); });
		GameObject buttonsWon = Obj("ButtonsLevelComplete", r), buttonsFail = Obj("ButtonsLevelFail", r, active: false), rateUs = Obj("ButtonsRateUs", r, active: false);
		Button(buttonsWon, "BtnNext", r, "onNextPressed");
		Button(buttonsWon, "BtnNextMission", r, "onNextMissionPressed");
		Button(buttonsWon, "BtnMainMenu", r, "onMainMenuPressed");
		Button(buttonsWon, "BtnStore", r, "onStorePressed");
		Button(buttonsFail, "BtnRetry", r, "onRetryPressed");
		Button(buttonsFail, "BtnMainMenu", r, "onMainMenuPressed");
		Button(buttonsFail, "BtnStore", r, "onStorePressed");
		Button(rateUs, "BtnRateUs", r, "RateUsButtonPressed");
		Button(rateUs, "BtnFacebook", r, "FaceBookLikeBtnPressed");
		Button(rateUs, "BtnSkip", r, "SkipRateUsBtnPressed");
		GameObject continueDialog = Obj("ContinueDialog", r, active: false);
		Button(continueDialog, "BtnContinue", r, "onContinuePressed");
		Button(continueDialog, "BtnClose", r, "OnCloseButtonPressed");
		Obj("BGWait", r, active: false);
		GameObject leaderboard = Obj("LeaderboardPanel", r, active: false);
		Add<LeaderboardPanelScroller>(leaderboard);
		Add<LevelCompleteScript>(r, s => {
			s.WinTextPanel = win; s.FailText = Obj("FailText", r, active: false); s.StarsPanel = stars; s.CompleteDialog = complete;
			s.ContinueDialog = continueDialog; s.TimerText = Text(continueDialog, "Timer"); s.stroyLinePanel = Obj("StoryLine", r, active: false);
			s.discountedPlaneOffer = offer; s.FaceBookButton = Obj("FaceBook", r); s.FaceBookInviteButton = Obj("FaceBookInvite", r);
			s.LeaderboardPanel = leaderboard; s.LeaderboardPanelRecords = new GameObject[0];
		});
		return r;
	}
}
