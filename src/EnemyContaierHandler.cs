/*
 * Drives a level's enemy waves and then its boss from a text asset. Start resets the run's
 * counters and launches loadLevelFromFile. That coroutine reads one wave per line and turns each
 * tab-separated cell into EnemyDefinition entries in the air, ground or sea queue. It then starts
 * startSpawining, which hands one definition per location at a time to spawnGroup, and spawnGroup
 * calls spawnEnemy once per enemy. The loader moves to the next wave only when all queues are
 * empty and pauseSpawning and forcePause are false; spawnEnemy clears pauseSpawning for non-Bonus
 * enemies. After the last wave the boss is created and started, and bossDestroyed restarts the
 * cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyContaierHandler : MonoBehaviour {

	/// <summary>
	/// Seconds loadLevelFromFile waits before reading the level file, on every call, including the
	/// restart from bossDestroyed.
	/// </summary>
	public float startDelay=4f;
	public float animationSpeed=1f;
	public float enemyFirstMoveSpeed=1f;
	
	/// <summary>
	/// Seconds between enemies of one group; copied into each EnemyDefinition and used by
	/// spawnGroup.
	/// </summary>
	public float groupInternalDelta=0.2f;
	/// <summary>
	/// Seconds startSpawining waits after each step in which it dequeues up to one definition per
	/// location.
	/// </summary>
	public float groupExternalDelta=1f;
	/// <summary>
	/// Seconds waited after each wave (one file line) ends before the next line is processed.
	/// </summary>
	public float waveDelta=1f;

	public GameObject EnemyPrefab,MiniBoss;
	/// <summary>
	/// The mini boss is scheduled when the Bonus spawn count equals this value exactly. With the
	/// default, that is the 10th Bonus. bonusCount is reset to 0 each time a level file is loaded.
	/// </summary>
	public int bonusCountToSpawnMiniBoss = 10;
	int bonusCount = 0;
	public bool isSpawnMiniBoss = false;
	public int levelToSpawnMiniBoss = 3;

	public GameObject combiner;

	public GameObject deformer;

	/// <summary>
	/// Each list is indexed by PrefabId - 1 for its location, so id 1 in a level file uses element
	/// 0.
	/// </summary>
	public List<EnemyScript> airEnemyPrefabs;
	public List<EnemyScript> groundEnemyPrefabs;
	public List<EnemyScript> seaEnemyPrefabs;

	/// <summary>
	/// Pending group definitions per location, filled by loadEnemyFromString and drained by
	/// startSpawining. All three must be empty before the loader ends a wave.
	/// </summary>
	public Queue<EnemyDefinition> airEnemies;
	public Queue<EnemyDefinition> groundEnemies;
	public Queue<EnemyDefinition> seaEnemies;


	/// <summary>
	/// Its children, named after EnemyMovePattern values, are the paths handed to RandomMovement.
	/// </summary>
	public GameObject animationSources;
	public GameObject Boss;
	/// <summary>
	/// Set from Boss in Start; in survival mode a fresh copy of it is instantiated for each boss
	/// fight.
	/// </summary>
	public GameObject BossPrefab;

	public bool shouldWaitAfterStoppingEnvSpawn = true;

	public EnvironmentControllerScript EnvironmentScript;

	public ParallaxHandler ParallaxScript;

	/// <summary>
	/// pauseSpawning is set at the start of each wave and cleared by spawnEnemy for a non-Bonus
	/// enemy. forcePause is cleared here only in bossDestroyed. While either is true, the loader
	/// stays between waves.
	/// </summary>
	public bool pauseSpawning,forcePause;

	/// <summary>
	/// Prefab id whose single-definition cells start ParallaxScript.SpeedUpParallex(3f) when
	/// loaded.
	/// </summary>
	public int EnemyTypeSpeedUpParallex;

	public float suiciderStartSpeed=6f;

	private Vector3 orignalPostion;

	public bool canHaveOtherEpisodeBosses;
	/// <summary>
	/// Boss prefabs chosen by level when canHaveOtherEpisodeBosses is set.
	/// </summary>
	public GameObject[] bosses;
	public int playerHealth = 3;
	public int enemyDeathStreek = 10;

	// Tutorial
	public TutorialHandler tutorialHandler;
	
	// Use this for initialization
	void Start () {

		// Run-wide counters are reset so a new scene starts from zero.
		Constant.EnemyDeathCount=0f;
		Constant.BossKilledCount=0;
		Constant.enemySurvivalScore=0f;
		Constant.bossSurvivalScore=0f;
		Constant.BossHealth=0f;
		BossPrefab=Boss;

		orignalPostion=transform.position;
		
		airEnemies=new Queue<EnemyDefinition> ();
		groundEnemies=new Queue<EnemyDefinition> ();
		seaEnemies=new Queue<EnemyDefinition> ();

		if(Constant.isSurvival==true)
		{
			// In survival on episodes 1 and 2, the environment and parallax references are
			// dropped, so every null check on them below skips their calls.
			if(Constant.CURRENT_EP==1 || Constant.CURRENT_EP==2)
			{
				EnvironmentScript=null;
				ParallaxScript=null;
			}
		}

		// A player who has not finished the tutorial gets level 0 of the current episode instead
		// of the selected level.
		if(PreferenceManager.getHasTutorialPlayed())
		{
			Constant.IS_CURRENTLY_PLAYING_TUTORIAL = false;
			StartCoroutine(loadLevelFromFile(Constant.CURRENT_EP,Constant.CURRENT_LVL));
		}
		else
		{
			Constant.IS_CURRENTLY_PLAYING_TUTORIAL = true;
			StartCoroutine(loadLevelFromFile(Constant.CURRENT_EP,0));
		}
	}

	/// <summary>
	/// Called when a boss dies. It removes every object tagged Boss, loads the survival level again
	/// through loadLevelFromFile, restarts environment spawning and clears both pause flags. The
	/// loader first waits startDelay, so clearing the flags after starting it still happens before
	/// it reads the file.
	/// </summary>
	public void bossDestroyed()
	{
		print ("************ BossDestroyed ********************");
		Constant.BossKilledCount++;

		GameObject[] bossObjs = GameObject.FindGameObjectsWithTag ("Boss");
	
		for(int i=0;i<bossObjs.Length;i++)
		{
			// Deactivating first hides the boss immediately, since Destroy only takes effect at
			// the end of the frame.
			bossObjs[i].gameObject.SetActive(false);
			Destroy(bossObjs[i].gameObject);
		}

		StartCoroutine(loadLevelFromFile(Constant.CURRENT_EP,Constant.CURRENT_LVL_SURVIVAL));
		
		if(EnvironmentScript!=null){
			EnvironmentScript.startEnvironmentCreation();
			
			EnvironmentScript.startEnviromentSpwaining();
			
			if(Constant.CURRENT_EP==3 ){
				Debug.Log("&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&");
				EnvironmentScript.EnviromentSpawnEp3();
			}
		}

		if(Constant.CURRENT_EP==4 )
		{
			Debug.Log("EP-4");
			// The episode 4 asteroids are reset through the scene object named AsteroidController,
			// which must exist in that episode's scene.
			GameObject.Find("AsteroidController").GetComponent<AsteroidHandler3D>().resetAsteroids();
		}
		pauseSpawning=false;
		forcePause=false;
	}
	
	/// <summary>
	/// Loads the resource named E{episode}L{level} (episode 2, level 3 reads E2L3) and plays it
	/// wave by wave. Each line is one wave. Within a line, tab-separated column j goes to air for j
	/// 0 to 3, to ground for 4 to 7, and to sea from 8 onward.
	/// </summary>
	IEnumerator loadLevelFromFile(int episode,int level)
	{
		yield return new WaitForSeconds(startDelay);
		yield return null;
		if(Constant.IS_TUTORIAL_ACTIVE == true)
		{
			// Seven extra seconds while the tutorial is active.
			yield return new WaitForSeconds(7);
		}
		TextAsset txt = (TextAsset)Resources.Load("E"+episode+"L"+level, typeof(TextAsset));
		
		Debug.Log("E"+episode+"L"+level);

		string content = txt.text;

		bonusCount = 0;

		string[] temp = content.Split(new char[]{'\n'});
		for(int i=0;i<temp.Length;i++)
		{
			string[] temp2 = temp[i].Split(new char[]{'\t'});
			for(int j=0;j<temp2.Length;j++)
			{
				// Empty cells still occupy a column, so the column index, not the count of filled
				// cells, picks the location.
				if(temp2[j]==string.Empty )
				{
					continue;
				}
				if(j<4)
				{
					loadEnemyFromString(episode,level,temp2[j],Constant.EnemyLocation.AIR);
				}
				else if(j<8)
				{
					loadEnemyFromString(episode,level,temp2[j],Constant.EnemyLocation.GROUND);
				}
				else
				{
					loadEnemyFromString(episode,level,temp2[j],Constant.EnemyLocation.SEA);
				}
			}
			// Set before the spawner starts, so the wait below cannot end until spawnEnemy clears
			// it for a non-Bonus enemy.
			pauseSpawning=true;
			StartCoroutine(startSpawining());
			
			// Empty queues mean every group has been handed to spawnGroup, not that every enemy
			// has appeared or died.
			while(airEnemies.Count>0 || groundEnemies.Count>0 || seaEnemies.Count>0 || pauseSpawning || forcePause)
			{
				yield return null;
			}
			// Episode 4 starts its boss in mid-level after the line at index Length - 2. With a
			// five-line file, that is after the fourth line and before the last.
			if (Constant.CURRENT_EP == 4 && i == temp.Length-2) {
				startBossDuringLevel();
			}
			yield return new WaitForSeconds(waveDelta);
		}
		
		if(EnvironmentScript!=null)
		{			
			EnvironmentScript.stopEnvironmentSpawining();
		}

		// Seven-second pause before the boss appears, once environment spawning has been stopped.
		if(shouldWaitAfterStoppingEnvSpawn==true)
		{
			yield return new WaitForSeconds(7); //BossDelayTime
		}

		// The bosses array is indexed by level, so level must be no greater than bosses.Length; the
		// tutorial's level 0 gets the first level's boss.
		if(canHaveOtherEpisodeBosses==true)
		{
			GameObject instanceObj=bosses[Mathf.Max(level,1)-1];

			// The clone is renamed to the prefab's name, dropping Unity's (Clone) suffix.
			Boss = Instantiate(instanceObj) as GameObject;
			
			Boss.name=instanceObj.name;

			// The boss gets the PlayerControlScript of the scene object named Root.
			Boss.GetComponent<BaseBossScript>().Root=GameObject.Find("Root").GetComponent<PlayerControlScript>();

			// Boss4 and Boss5 move along the scene object BossSource; Boss5 also repositions that
			// source's first child.
			if(instanceObj.name.Equals("Boss4")==true || instanceObj.name.Equals("Boss5")==true)
			{
				RandomMovement rm=Boss.GetComponent<RandomMovement>();
				rm.source=GameObject.Find("BossSource");

				if(instanceObj.name.Equals("Boss5")==true)
				{
					rm.source.transform.GetChild(0).transform.localPosition = new Vector3(210,619.9315f,-4);
				}
			}
			else if(instanceObj.name.Equals("Boss3")==true)
			{
				// Boss3 uses its own movement component on the same source and loses its ripple
				// child if it has one.
				Boss3RandomMovement rm=Boss.GetComponent<Boss3RandomMovement>();
				rm.source=GameObject.Find("BossSource");
				
				Transform ripple = Boss.transform.FindChild("ripple");
				if(ripple!=null)
				{
					Destroy(ripple.gameObject);
				}
			}
		}
		// In survival, the boss started below is a new copy of BossPrefab.
		if(Constant.isSurvival==true){
			Boss = Instantiate(BossPrefab) as GameObject;
		}

		// Episode 4 starts its boss in mid-level from the wave loop instead.
		if(Constant.CURRENT_EP != 4 ){
			Boss.SetActive(true);

			startBoss();
		}
		

		// The scrolling background and environment creation stop once the boss is running.
		if(ParallaxScript!=null)
		{
			ParallaxScript.stopParallax();
		}
		
		if(EnvironmentScript!=null)
		{
			EnvironmentScript.stopEnvironmentCreation();	
		}
	}
	/// <summary>
	/// Episode 4's mid-level boss start. It activates the existing Boss object instead of
	/// instantiating one, then stops parallax and environment creation just as the end of
	/// loadLevelFromFile does.
	/// </summary>
	void startBossDuringLevel()
	{
		Boss.SetActive (true);
		startBoss ();
		
		if (ParallaxScript != null) {
			ParallaxScript.stopParallax ();
		}
		
		if (EnvironmentScript != null) {
			EnvironmentScript.stopEnvironmentCreation ();	
		}
	}
	/// <summary>
	/// With canHaveOtherEpisodeBosses, it uses whichever boss component the instance has, trying
	/// them in a fixed order. The first three are started with 10 as the second argument and the
	/// last two with the current level. Otherwise the episode number picks the component, and
	/// episode 1 also schedules the boss tutorial step 3 seconds later.
	/// </summary>
	void startBoss()
	{
		if(canHaveOtherEpisodeBosses==true)
		{
			BossScript temp= Boss.GetComponent<BossScript>();
			
			if(temp!=null)
			{
				temp.startBoss(true,10,0);
			}
			else
			{
				Boss2Script temp2= Boss.GetComponent<Boss2Script>();
				
				if(temp2!=null)
				{
					temp2.startBoss(true,10,0);
				}
				else
				{
					BossUSScript temp3= Boss.GetComponent<BossUSScript>();
					
					if(temp3!=null)
					{
						temp3.startBoss(true,10,0);
					}
					else
					{
						Boss4Script temp4= Boss.GetComponent<Boss4Script>();
						
						if(temp4!=null)
						{
							temp4.startBoss(true,Constant.CURRENT_LVL,0);
						}
						else
						{
							BossPyramidScript temp5= Boss.GetComponent<BossPyramidScript>();

							if(temp5!=null)
							{
								temp5.startBoss(true,Constant.CURRENT_LVL,0);
							}
						}
					}
				}
			}
		}
		else
		{
			switch (Constant.CURRENT_EP)
			{
			case 1:
				Invoke("showBossSpawnStep", 3);
				Boss.GetComponent<BossScript>().startBoss(true,Constant.CURRENT_LVL,0);
				break;
			case 2:
				Boss.GetComponent<Boss2Script>().startBoss(true,Constant.CURRENT_LVL,0);
				break;
			case 3:
				Boss.GetComponent<BossUSScript>().startBoss(true,Constant.CURRENT_LVL,0);
				break;
			case 4:
				Boss.GetComponent<Boss4Script>().startBoss(true,Constant.CURRENT_LVL,0);
				break;
			case 5:
				Boss.GetComponent<BossPyramidScript>().startBoss(true,Constant.CURRENT_LVL,0);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Invoked by name from startBoss; it shows the BOSS_COMING tutorial step only while the
	/// tutorial is active.
	/// </summary>
	void showBossSpawnStep()
	{
		if(Constant.IS_TUTORIAL_ACTIVE == true)
		{
			StartCoroutine(tutorialHandler.PerformTutorialStep(GameData.TutorialStep.BOSS_COMING, null, 1f));
		}
	}
	
	/// <summary>
	/// Each step sends the next group of every location's queue until all three are empty.
	/// </summary>
	IEnumerator startSpawining()
	{
		yield return null;
		while(airEnemies.Count>0 || groundEnemies.Count>0 || seaEnemies.Count>0)
		{

			if(airEnemies.Count>0)
			{
				spawnEnemyFromDefinition(airEnemies.Dequeue());
			}
			if(groundEnemies.Count>0)
			{
				spawnEnemyFromDefinition(groundEnemies.Dequeue());
			}
			if(seaEnemies.Count>0)
			{
				spawnEnemyFromDefinition(seaEnemies.Dequeue());
			}
			
			// Groups already started keep running concurrently. With 3 air and 1 ground
			// definitions queued, step one starts an air and the ground group, and steps two and
			// three start only air groups. The loop ends after three waits.
			yield return new WaitForSeconds(groupExternalDelta);
		}
	}
	
	/// <summary>
	/// Parses one cell: an integer id, a colon, then a part whose first and last characters are
	/// dropped and which is split at "-&gt;" into data and pattern code. For example, 3:(2L-&gt;V)
	/// gives id 3, data 2L and pattern V. Comma-separated data such as 2L,1R gives one definition
	/// per item, all sharing the id and pattern. Each definition is queued under the column's
	/// location.
	/// </summary>
	void loadEnemyFromString(int episode,int level,string data,Constant.EnemyLocation local)
	{
		// A line ending in a tab and then a carriage return leaves a cell holding only \r, which
		// is skipped here.
		if(data==string.Empty || data=="\r")
		{
			return;
		}

		print (data);

		string[] leftRight = data.Split(new char[]{':'});
		

		// int.Parse throws on a non-numeric id, which ends the loading coroutine.
		int id = int.Parse(leftRight[0]);
		
		string wavMovement=leftRight[1];
		wavMovement=wavMovement.Substring(1,wavMovement.Length-2);
		
		string[] enemyLeft = System.Text.RegularExpressions.Regex.Split(wavMovement, "->");
		
		string enemyMoveType=enemyLeft[1];
		string enemyData=enemyLeft[0];
		
		if(!enemyData.Contains (","))
		{
			EnemyDefinition def = createEnemyDefinition(id,enemyData,enemyMoveType);
			def.location=local;
			
			// Only single-definition cells trigger the parallax speed-up; comma lists for the same
			// id do not.
			if(id==EnemyTypeSpeedUpParallex)
			{
				StartCoroutine(ParallaxScript.SpeedUpParallex(3f));
			}

			switch (local)
			{
			case Constant.EnemyLocation.AIR:
				
				airEnemies.Enqueue(def);
				break;
			case Constant.EnemyLocation.GROUND:
				
				groundEnemies.Enqueue(def);
				break;
			case Constant.EnemyLocation.SEA:
				
				seaEnemies.Enqueue(def);
				break;
			}
		}
		else
		{
			string[] splitted = enemyData.Split(new char[]{','});
			
			for (int i = 0; i < splitted.Length; i++) 
			{
				EnemyDefinition def = createEnemyDefinition(id,splitted[i],enemyMoveType);
				def.location=local;
				
				switch (local)
				{
				case Constant.EnemyLocation.AIR:
					
					airEnemies.Enqueue(def);
					break;
				case Constant.EnemyLocation.GROUND:
					
					groundEnemies.Enqueue(def);
					break;
				case Constant.EnemyLocation.SEA:
					
					seaEnemies.Enqueue(def);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Builds one group definition. PrefabId keeps the file id, and the episode's switch maps that
	/// id to an EnemyType; ids missing from the switch leave type at its default value. data[0]
	/// gives the group size and data[1] the side. For example, id 4 in episode 1 with data 3R and
	/// pattern D gives a Sucider group of 3 moving DiagonalRight.
	/// </summary>
	EnemyDefinition createEnemyDefinition(int type,string data,string waveMovement)
	{
		EnemyDefinition def ;
		def=new EnemyDefinition();

		def.PrefabId=type;

		if(Constant.CURRENT_EP==1)
		{
			switch (type)
			{
			case 1:
				def.type = Constant.EnemyType.Simple;
				break;
			case 2:
				def.type = Constant.EnemyType.Simple;
				break;
			case 3:
				def.type = Constant.EnemyType.Tracker;
				
				break;
			case 4:
				def.type = Constant.EnemyType.Sucider;
				
				break;
			case 5:
				def.type = Constant.EnemyType.MovingTracker;
				
				break;
			case 6:
				def.type = Constant.EnemyType.Tracker;

				break;
			case 7:
				def.type = Constant.EnemyType.Bonus;
				
				break;
			case 10:
				def.type = Constant.EnemyType.Simple;
				
				break;
			case 11:
				def.type = Constant.EnemyType.Tracker;
				
				break;
			}
		}
		else if(Constant.CURRENT_EP==2)
		{
			switch (type)
			{
			case 1:
				def.type = Constant.EnemyType.Simple;

				break;
			case 2:
				def.type = Constant.EnemyType.Bonus;

				break;
			case 3:
				def.type = Constant.EnemyType.Tracker;

				break;
			case 4:
				def.type = Constant.EnemyType.Sucider;

				break;
			case 5:
				def.type = Constant.EnemyType.Teleporter;

				break;
			case 6:
				def.type = Constant.EnemyType.Deformer;

				break;
			case 7:
				def.type = Constant.EnemyType.Spawner;

				break;
			case 8:
				def.type = Constant.EnemyType.Simple;

				break;
			case 9:
				def.type = Constant.EnemyType.Tracker;

				break;
			case 10:
				def.type = Constant.EnemyType.Teleporter;

				break;
			case 11:
				def.type = Constant.EnemyType.Deformer;

				break;

			case 12:
				def.type = Constant.EnemyType.Deformer;

				break;
			}
		}
		else if(Constant.CURRENT_EP==3)
		{
			switch (type)
			{
			case 1:
				def.type = Constant.EnemyType.Simple;

				break;
			case 2:
				def.type = Constant.EnemyType.Simple;

				break;
			case 3:
				def.type = Constant.EnemyType.Tracker;

				break;
			case 4:
				def.type = Constant.EnemyType.Sucider;

				break;
			case 5:
				def.type = Constant.EnemyType.Teleporter;

				break;
			case 6:
				def.type = Constant.EnemyType.Sucider;

				break;
			case 7:
				def.type = Constant.EnemyType.Spawner;

				break;
			case 8:
				def.type = Constant.EnemyType.Simple;

				break;
			case 9:
				def.type = Constant.EnemyType.Simple;
				
				break;
			case 10:
				def.type = Constant.EnemyType.Bonus;

				break;
			}
		}
		else if(Constant.CURRENT_EP==4)
		{
			switch (type)
			{
			case 1:
				def.type = Constant.EnemyType.Simple;

				break;
			case 2:
				def.type = Constant.EnemyType.Deformer;

				break;
			case 3:
				def.type = Constant.EnemyType.MovingTracker;

				break;
			case 4:
				def.type = Constant.EnemyType.Sucider;

				break;
			case 5:
				def.type = Constant.EnemyType.Teleporter;

				break;
			case 6:
				def.type = Constant.EnemyType.MovingTracker;

				break;
			case 7:
				def.type = Constant.EnemyType.Spawner;

				break;
			case 8:
				def.type = Constant.EnemyType.Deformer;

				break;
			case 9:
				def.type = Constant.EnemyType.Simple;

				break;
			case 10:
				def.type = Constant.EnemyType.MovingTracker;

				break;
			case 11:
				def.type = Constant.EnemyType.Sucider;

				break;
			case 12:
				def.type = Constant.EnemyType.Bonus;
				
				break;
			}
		}
		else if(Constant.CURRENT_EP==5)
		{
			switch (type)
			{
			case 1:
				def.type = Constant.EnemyType.Simple;
				
				break;
			case 2:
				def.type = Constant.EnemyType.Deformer;
				
				break;
			case 3:
				def.type = Constant.EnemyType.Tracker;
				
				break;
			case 4:
				def.type = Constant.EnemyType.Sucider;
				
				break;
			case 5:
				def.type = Constant.EnemyType.Teleporter;
				
				break;
			case 6:
				def.type = Constant.EnemyType.Sucider;
				
				break;
			case 7:
				def.type = Constant.EnemyType.Simple;

				break;
			case 8:
				def.type = Constant.EnemyType.MovingTracker;
				
				break;
			case 9:
				def.type = Constant.EnemyType.MovingTracker;
				
				break;
			case 10:
				def.type = Constant.EnemyType.Spawner;
				
				break;
			case 11:
				def.type = Constant.EnemyType.Teleporter;
				
				break;
			case 12:
				def.type = Constant.EnemyType.Bonus;
				
				break;
			case 13:
				def.type = Constant.EnemyType.Deformer;
				
				break;
			}
		}

		// Only one digit is read, so a group holds 0 to 9 enemies. data needs at least two
		// characters, because every pattern branch below reads data[1].
		def.count = int.Parse (data [0]+"");

		// The pattern code picks the movement family and data[1] its variant. Most families map
		// unlisted letters to a default variant. V and unknown codes have no default, so other
		// letters leave moveType at its default value.
		if(waveMovement.Equals("V")==true)
		{
			switch (data [1]) {
			case 'C':
				def.moveType = Constant.EnemyMovePattern.TopToDown;
				
				break;
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.TopToDownLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.TopToDownRight;
				break;

			}
		}
		else if(waveMovement.Equals("D")==true)
		{
			switch (data [1]) {
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.DiagonalLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.DiagonalRight;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.DiagonalLeft;
				break;
			}			
		}
		else if(waveMovement.Equals("H")==true)
		{
			switch (data [1])
			{
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.LeftToRight;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.RightToLeft;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.LeftToRight;
				break;
			}
		}
		else if(waveMovement.Equals("VD")==true)
		{
			switch (data [1]) {
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.DiagonalLeftCurveOut;
				break;
            case 'R':
                
				def.moveType = Constant.EnemyMovePattern.DiagonalRightCurveOut;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.DiagonalRightCurveOut;
				break;

			}
		}
		else if(waveMovement.Equals("BX")==true)
		{
			switch (data [1]) {
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.BoxLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.BoxRight;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.Box;
				break;
			}
		}
		else if(waveMovement.Equals("ZZ")==true)
		{
			switch (data [1]) {
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.ZigzagLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.ZigzagRight;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.Zigzag;
				break;
			}
		}
		else if(waveMovement.Equals("N")==true)
		{
			// N enemies stay in place. L and R shift them by 100 units, which spawnEnemy applies
			// along y because NoMovement is neither vertical pattern.
			def.moveType = Constant.EnemyMovePattern.NoMovement;
			
			switch (data [1]) {
			case 'C':
				
				def.positionOffset = 0;
				
				break;
			case 'L':
				
				def.positionOffset = -100;
				
				break;
			case 'R':
				
				def.positionOffset = 100;
				break;
			}
		}
		else if(waveMovement.Equals("L")==true)
		{
			switch (data [1]) {
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.LShapeLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.LShapeRight;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.LShapeRight;
				break;
				
			}
		}
		else if(waveMovement.Equals("ST")==true)
		{
			switch (data [1]) {
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.StayLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.StayRight;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.Stay;
				break;
			}
		}
		else if(waveMovement.Equals("HD")==true)
		{
			switch (data [1])
			{
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.HorizontalDiagonalLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.HorizontalDiagonalRight;
				break;
			default:
				def.moveType = Constant.EnemyMovePattern.HorizontalDiagonalRight;
				break;
			}
		}
		else
		{
			// Unknown pattern codes are handled like V.
			switch (data [1]) {
			case 'C':
				def.moveType = Constant.EnemyMovePattern.TopToDown;
				
				break;
			case 'L':
				
				def.moveType = Constant.EnemyMovePattern.TopToDownLeft;
				break;
			case 'R':
				
				def.moveType = Constant.EnemyMovePattern.TopToDownRight;
				break;
			}
		}

		def.delayBetweenEachSpawn = groupInternalDelta;
		return def;
	}

	/// <summary>
	/// Invoked by name from spawnEnemy; it does nothing without a MiniBoss reference.
	/// </summary>
	public void ActivateMiniBoss()
	{
		if(MiniBoss != null)
		{
			MiniBoss.SetActive (true);
		}
	}

	/// <summary>
	/// Creates one enemy from a definition. It updates the pause and bonus bookkeeping, takes the
	/// prefab at PrefabId - 1 from the list for the definition's location, and spawns it through
	/// ObjectPool at the container's position as a child. It then attaches movement chosen by enemy
	/// type and pattern. Returns the object, or null when the ground or sea prefab slot is empty.
	/// </summary>
	public GameObject spawnEnemy(EnemyDefinition enemy)
	{
		if (enemy.type != Constant.EnemyType.Bonus) {
			pauseSpawning = false;
		}
		else
		{
			bonusCount ++;
			
			// With bonusCountToSpawnMiniBoss at 10, the tenth Bonus spawn since the level file was
			// loaded schedules ActivateMiniBoss five seconds later; the eleventh does not.
			if(isSpawnMiniBoss == true && Constant.CURRENT_LVL >= levelToSpawnMiniBoss && bonusCount == bonusCountToSpawnMiniBoss)
			{
				Invoke ("ActivateMiniBoss", 5);
			}
			print ("test");
		}

		// Incremented for every spawned enemy, whatever its location.
		Constant.GroundEnemyCount++;

		GameObject enemyObj=null;

		if(enemy.location==Constant.EnemyLocation.AIR) 
		{
			
			enemyObj = ObjectPool.Spawn<EnemyScript>(airEnemyPrefabs[enemy.PrefabId-1],transform.position).gameObject;

		}

		else if(enemy.location==Constant.EnemyLocation.GROUND)
		{
			// Unity's bool conversion treats a missing or destroyed prefab as false, so an empty
			// slot spawns nothing.
			if(groundEnemyPrefabs[enemy.PrefabId-1]) 
			{
				if(groundEnemyPrefabs == null || enemy == null || groundEnemyPrefabs[enemy.PrefabId - 1] == null || transform == null)
				{
					Debug.Log("reported");
				}
				else
				{
				enemyObj = ObjectPool.Spawn<EnemyScript>(groundEnemyPrefabs[enemy.PrefabId-1],transform.position).gameObject;
				}
			}
		}
		else
		{
			if(seaEnemyPrefabs[enemy.PrefabId-1]) 
			{
				enemyObj = ObjectPool.Spawn<EnemyScript>(seaEnemyPrefabs[enemy.PrefabId-1],transform.position).gameObject;		
			}
		}
		if(enemyObj!=null)
		{
			enemyObj.transform.parent=gameObject.transform;
			enemyObj.transform.position=transform.position;
			
			enemyObj.SetActive(true);
		}
		else
		{
			Debug.Log("Error");
		}

		if(enemy.moveType!=Constant.EnemyMovePattern.None && enemy.moveType!=Constant.EnemyMovePattern.RandomWaypoint)
		{
			// A nonzero offset reparents the enemy under a new empty object placed at the
			// container position shifted by the offset. The shift is along x for the two vertical
			// patterns and along y for all others.
			if(enemy.positionOffset!=0)
			{
				if(enemy.moveType==Constant.EnemyMovePattern.DownToTop || enemy.moveType==Constant.EnemyMovePattern.TopToDown)
				{
					GameObject Parent=new GameObject();
					
					Vector3 pos=transform.position;
					pos.x+=enemy.positionOffset;
					
					enemyObj.transform.parent=Parent.transform;
					Parent.transform.position=pos;
				}
				else
				{
					
					GameObject Parent=new GameObject();
					
					Vector3 pos=transform.position;
					pos.y+=enemy.positionOffset;
					
					enemyObj.transform.parent=Parent.transform;
					Parent.transform.position=pos;
				}
			}

			if(enemy.type == Constant.EnemyType.Simple ||enemy.type == Constant.EnemyType.MovingTracker ||  enemy.type == Constant.EnemyType.Tracker)
			{
				if(enemy.moveType != Constant.EnemyMovePattern.NoMovement && enemy.moveType!=Constant.EnemyMovePattern.None && enemy.moveType!=Constant.EnemyMovePattern.RandomWaypoint)
				{
					RandomMovement rm=enemyObj.AddComponent<RandomMovement>();

					// The path is the animationSources child whose name equals the pattern's enum
					// name, such as DiagonalLeft; a missing one is printed.
					if(animationSources.transform.FindChild(enemy.moveType.ToString())==null)
					{
						print(enemy.moveType.ToString());
					}

					rm.source=animationSources.transform.FindChild(enemy.moveType.ToString()).gameObject;
					rm.delay=0;
					rm.time=animationSpeed;
					rm.firstMoveTime=enemyFirstMoveSpeed;
					rm.startFromFirstPoint=true;

					// Ground and sea enemies get 50 as time and neither follow nor turn along the
					// source path.
					if(enemy.location!=Constant.EnemyLocation.AIR)
					{
						rm.time=50;
						rm.useSourceAsPath=false;
						
						rm.rotateWithPath=false;
					}
				}
			}
			else if(enemy.type == Constant.EnemyType.Sucider)
			{
				// Suicider speed comes from suiciderStartSpeed; tolerance is fixed at 35.
				SuciderMovementScript suc=enemyObj.AddComponent<SuciderMovementScript>();
				suc.speed=suiciderStartSpeed;
				suc.tolerance=35f;
			}
			else if(enemy.type == Constant.EnemyType.Teleporter)
			{
				TeleportScript tel=enemyObj.AddComponent<TeleportScript>();
				tel.delay=3;
				tel.loop=true;
				// Teleporters loop with a delay of 3 over the scene object named ZigzagTeleport.
				tel.source=GameObject.Find("ZigzagTeleport");
			}
			else if(enemy.type == Constant.EnemyType.FadeIn)
			{		
				if(enemy.location==Constant.EnemyLocation.AIR)
				{
					RandomMovement rm=enemyObj.AddComponent<RandomMovement>();
					rm.source=animationSources.transform.FindChild(Constant.EnemyMovePattern.TopToDown.ToString()).gameObject;
					rm.delay=0;
					rm.time=animationSpeed;
					rm.firstMoveTime=enemyFirstMoveSpeed;
					rm.useSourceAsPath=true;
					rm.rotateWithPath=true;
					
					rm.rotationOffset=-90;
					rm.rotationTolerance=240f;
					rm.startFromFirstPoint=false;
				}
				
				// FadeIn enemies are moved 100 units up in their own space and then faded in, air
				// ones at speed 4 and the rest at 0.25. Only air ones follow the TopToDown path.
				enemyObj.transform.Translate(0,100,0);
				
				FadeInScript f=enemyObj.AddComponent<FadeInScript>();
				f.fadeSpeed=4f;
				
				if(enemy.location!=Constant.EnemyLocation.AIR)
				{
					f.fadeSpeed=.25f;
				}
			}
		}

		// While the tutorial runs, every spawned enemy is passed to the ENEMY_ATTACK tutorial
		// step.
		if(Constant.IS_TUTORIAL_ACTIVE == true)
		{
			StartCoroutine(tutorialHandler.PerformTutorialStep(GameData.TutorialStep.ENEMY_ATTACK, enemyObj, 3f));
		}

		return enemyObj;
	}
	
	public void spawnEnemyFromDefinition(EnemyDefinition enemy)
	{
		// Started as its own coroutine so the caller does not wait for the whole group.
		StartCoroutine (spawnGroup (enemy));
	}
	
	/// <summary>
	/// Spawns enemy.count copies, waiting delayBetweenEachSpawn after each. With count 3 and a
	/// delay of 0.2, enemies appear at 0, 0.2 and 0.4 seconds. It runs beside startSpawining, so
	/// groups from different steps overlap.
	/// </summary>
	IEnumerator spawnGroup(EnemyDefinition enemy)
	{
		for (int i = 0; i < enemy.count; i++) 
		{
			spawnEnemy(enemy);
			yield return new WaitForSeconds(enemy.delayBetweenEachSpawn);
		}
	}
}
