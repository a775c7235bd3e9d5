using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The Play scene's boss as EnemyGenerator and Customizer join it: the generator builds the boss
/// once vanguard time is over and ends the stage when the boss is gone; the surprise (old) boss
/// spawned by a boss wave is handed on to OldBossScene through GameManager; the mid-boss and the
/// zako waves of the generator's table; the blast of a flash shot.
/// </summary>
public class PlayTests
{
	public PlayTests()
	{
		PlayerDataTests.NewSaveFolder("playtests");
		BaseClassesTests.InitScreen(30f);
		PlayerData.GetInstance().Init();
	}

	static int s_prefabCount;

	// A prefab asset (not in the scene) named name, as the scene's tables and Resources hold them.
	static GameObject Prefab(string name)
	{
		return (GameObject)Resources.Load("Prefab/PlayTests" + s_prefabCount++ + "/" + name, typeof(GameObject));
	}

	// The boss builder of the scene, with the core model its Start loads from boss_model/Parts.
	static void SceneCustomizer()
	{
		GameObject core = Prefab("center_core_C");
		foreach (string part in new[] { "area", "red" }) {
			GameObject child = new GameObject(part);
			child.AddComponent<MeshFilter>();
			child.AddComponent<MeshRenderer>();
			child.transform.parent = core.transform;
		}
		new GameObject("Area").AddComponent<MeshFilter>();

		Customizer customizer = new GameObject("BossCustmizer").AddComponent<Customizer>();
		customizer.color_material = new Material((Shader)null);
		PlayerLoop.Step();	// Customizer.Start
		typeof(Customizer).GetField("core", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(customizer, core);
	}

	static EnemyGenerator SceneGenerator(GameObject[] models)
	{
		GameObject generatorObject = new GameObject("EnemyGenerator");
		generatorObject.SetActive(false);
		EnemyGenerator generator = generatorObject.AddComponent<EnemyGenerator>();
		generator.enemyPrefab = models;
		generator.bossAppearPrefab = Prefab("BossAppear");
		generator.effectPrefab = Prefab("BossDeathEffect");
		generatorObject.SetActive(true);
		return generator;
	}

	[Fact]
	public void StageEndsOnlyAfterTheBuiltBossIsDestroyed()
	{
		SceneCustomizer();
		GameManager.vanguard_enemy_time = 0f;	// vanguard over: the boss comes next (Play's start sets it again)
		EnemyGenerator generator = SceneGenerator(new GameObject[25]);

		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("center_core_C") != null, 3f));
		GameObject core = GameObject.Find("center_core_C");
		Assert.Same(core, GameManager.GetBossObject());

		// While the boss lives the generator waits and the stage goes on.
		core.transform.position = new Vector3(1f, 0f, 12f);
		PlayerLoop.Run(2f);
		Assert.True(generator != null);
		Assert.Null(GameObject.Find("BossDeathEffect(Clone)"));

		// The boss is shot down: the defeat effect starts where it was, and the generator ends.
		UnityEngine.Object.Destroy(core);
		Assert.True(PlayerLoop.RunUntil(() => generator == null, 1f));
		Assert.NotNull(GameObject.Find("BossDeathEffect(Clone)"));
		Assert.Equal(new Vector3(1f, 0f, 12f), GameManager.GetBossPosition());
	}

	[Fact]
	public void OldBossOfABossWaveIsHandedToTheOldBossSceneUntilItIsGone()
	{
		new GameObject("BossCustmizer").AddComponent<Customizer>().enabled = false;
		GameObject[] models = new GameObject[25];
		GameObject oldBoss = Prefab("OldBoss");
		oldBoss.AddComponent<CharacterController>();
		GameObject core = new GameObject("core");	// the boss model's core, whose colour the boss changes
		core.AddComponent<MeshRenderer>();
		core.transform.parent = oldBoss.transform;
		oldBoss.AddComponent<EnemyBoss>();
		GameObject wing = new GameObject("left_wing1");	// a part of the boss, with its own life
		wing.AddComponent<CharacterController>();
		wing.AddComponent<EnemyBoss>();
		wing.transform.parent = oldBoss.transform;
		models[(int)EnemyGenerator.ENEMY_TYPE.OLD_BOSS_1 + 2] = oldBoss;
		EnemyGenerator generator = SceneGenerator(models);
		generator.enabled = false;	// the test plays the generator's part for the old boss wave
		EnemyGroup[] groups = (EnemyGroup[])typeof(EnemyGenerator).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);

		// Old boss type 2, as CreateEnemyGroup gives it: model OLD_BOSS_3, pattern BOSS_PATTERN_03.
		EnemyGroup wave = groups[(int)EnemyGenerator.ENEMY_PATTERN.BOSS_PATTERN_03];
		wave.Ready((int)EnemyGenerator.ENEMY_TYPE.OLD_BOSS_1 + 2);
		Assert.True(PlayerLoop.RunUntil(() => !wave.Update() && GameManager.Get_OldBossObject() != null, 2f));

		GameObject boss = GameObject.Find("OldBoss(Clone)");
		Assert.Same(boss, GameManager.Get_OldBossObject());
		Assert.Same(boss, GameManager.GetBossObject());
		Assert.False(wave.IsDisappearEnemy());

		// Shot down or flown away: the scene sees it gone and the wave is over.
		UnityEngine.Object.Destroy(boss);
		PlayerLoop.Step();
		Assert.True(GameManager.Get_OldBossObject() == null);
		Assert.True(wave.IsDisappearEnemy());
	}

	[Fact]
	public void SurpriseOldBossFromTheSaveSetsTheBossTypeItsPartsRead()
	{
		// A saved, unbeaten old boss of type 2.
		PlayerData data = PlayerData.GetInstance();
		data.Set(112, 1);
		data.Set(113, 2);
		data.Set(114, 10);
		new GameObject("BossCustmizer").AddComponent<Customizer>().enabled = false;
		GameManager.vanguard_enemy_time = 0f;	// vanguard over: the surprise boss comes first
		GameObject oldBoss = Prefab("OldBoss");
		oldBoss.AddComponent<CharacterController>();
		GameObject core = new GameObject("core");
		core.transform.parent = oldBoss.transform;
		core.AddComponent<MeshRenderer>();
		oldBoss.AddComponent<EnemyBoss>();
		GameObject[] models = new GameObject[25];
		models[(int)EnemyGenerator.ENEMY_TYPE.OLD_BOSS_1 + 2] = oldBoss;
		Random.seed = 43;	// the generator's 1-in-16 roll for the surprise boss comes up
		SceneGenerator(models);

		Assert.True(PlayerLoop.RunUntil(() => GameManager.Get_OldBossObject() != null, 2f));
		Assert.Equal("OldBoss(Clone)", GameManager.Get_OldBossObject().name);
		Assert.Equal(2, GameManager.GetBossType());
	}

	[Fact]
	public void EnemyShotThatMeetsThePlayerTakesOneLife()
	{
		// What Play's GameManager.Init sets for the player's hits: the lives (as the title sets
		// them), the player's controller (kept asleep: the ships and guns it would set up are not
		// needed), the fade a hit flashes and no invulnerability (a continue in an earlier test
		// leaves some). Init itself needs the whole in-game interface, which InGameTests builds.
		GameManager.TitleInit();
		GameObject player = new GameObject("Player");
		player.SetActive(false);
		GameManager.SetPlayerController(player.AddComponent<PlayerController>());
		GameObject fade = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("FadePrefab"));
		typeof(GameManager).GetField("fadeScript", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, fade.GetComponent<FadePrefab>());
		typeof(GameManager).GetField("playerInvalidTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		// The main ship, tagged Player, takes the hits.
		GameObject ship = new GameObject("0");
		ship.tag = "Player";
		ship.AddComponent<MeshRenderer>();
		ship.AddComponent<BoxCollider>();
		ship.AddComponent<PlayerLifeController>();
		int life = GameManager.GetPlayerLife(0);

		// An enemy's shot, fired at the ship.
		GameObject shot = new GameObject("EnemyShot");
		shot.transform.position = new Vector3(0f, 0f, 3f);
		shot.AddComponent<SphereCollider>().isTrigger = true;
		shot.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, -10f);
		shot.AddComponent<EnemyAttack>().hitEffectPrefab = Prefab("HitEffect");

		PlayerLoop.Run(1f);
		Assert.True(shot == null);
		Assert.Equal(life - 1, GameManager.GetPlayerLife(0));
	}

	// An enemy of the test's own, tagged and with a collider as the scene's are, that keeps the
	// damage it is sent.
	class DamageTaken : MonoBehaviour
	{
		public float damage;
		void AddDamage(float d) { damage += d; }
	}

	static DamageTaken EnemyAt(Vector3 position)
	{
		GameObject enemy = new GameObject("Enemy", typeof(BoxCollider));
		enemy.tag = "Enemy";
		enemy.transform.position = position;
		return enemy.AddComponent<DamageTaken>();
	}

	/// <summary>
	/// A flash shot that hits an enemy leaves a blast of its level's range (8 units at level 0):
	/// another enemy about 7 units from it takes damage too.
	/// </summary>
	[Fact]
	public void FlashShotThatHitsAnEnemyAlsoDamagesAnotherSevenUnitsAway()
	{
		GameObject flash = Prefab("Weapon_Flash");
		flash.AddComponent<SphereCollider>().isTrigger = true;
		Resources.Load<GameObject>("SpecialShot/Weapon_FlashDeadArea").GetComponent<SphereCollider>();	// the blast's trigger, which its Init sizes
		DamageTaken hit = EnemyAt(new Vector3(0f, 0f, 3f));
		DamageTaken near = EnemyAt(new Vector3(7f, 0f, 3f));

		UnityEngine.Object.Instantiate(flash);	// fired from the origin, up the screen into the first enemy
		PlayerLoop.Run(0.5f);
		Assert.True(hit.damage > 0f);
		Assert.True(near.damage > 0f);
	}

	/// <summary>
	/// A mid-boss that turns banks into its new heading: flying off sideways, it tilts about its
	/// x axis.
	/// </summary>
	[Fact]
	public void MidBossThatTurnsSidewaysTiltsAboutItsXAxis()
	{
		SceneCustomizer();
		GameManager.SetStageNumber(1);	// the boss is built, and wanders, on randomness seeded with it
		typeof(GameManager).GetField("refPlayerTransform", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new GameObject("Player").transform);	// as GameManager.Init sets it
		EnemyGenerator generator = SceneGenerator(new GameObject[25]);
		generator.enabled = false;	// the test plays the generator's part for the mid-boss row
		EnemyGroup wave = (EnemyGroup)typeof(EnemyGenerator).GetField("m_BossMiddleGroup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
		Random.seed = 0;	// move pattern 1: down the screen, then after 2 s off sideways to a random point
		wave.Ready(-1, 1);

		Assert.True(PlayerLoop.RunUntil(() => {
			wave.Update();
			GameObject boss = GameObject.Find("center_core_C");
			float tilt = boss == null ? 0f : boss.transform.eulerAngles.x;
			return Mathf.Min(tilt, 360f - tilt) > 10f;
		}, 3f));
	}

	/// <summary>
	/// OldBossScene's Start first waits a second for the power-up boxes to go; until it has
	/// cleared the field, its Update leaves the boss and the player alone.
	/// </summary>
	[Fact]
	public void OldBossSceneTouchesNothingUntilStartHasClearedTheField()
	{
		InGameTests.SceneInterface();
		PlayerController player = InGameTests.ScenePlayer();
		GameObject boss = new GameObject("OldBoss");
		GameManager.Set_OldBossObject(boss);
		Vector3 start = player.transform.position;

		new GameObject("OldBossCtrl").AddComponent<OldBossScene>();	// as the old boss wave makes it
		PlayerLoop.Run(0.9f);
		Assert.Equal(Vector3.one, boss.transform.localScale);	// not yet shrunk for its grow-in
		Assert.Equal(start, player.transform.position);	// not yet drawn to its place for the intro
	}

	/// <summary>
	/// The generator's table gives the zako waves after the mid-boss a random model, as it does
	/// the ones before.
	/// </summary>
	[Fact]
	public void ZakoWavesAfterTheMidBossGetRandomModels()
	{
		new GameObject("BossCustmizer").AddComponent<Customizer>().enabled = false;
		GameManager.SetStageNumber(1);
		Random.seed = 5;	// fixed draws: the waves after the mid-boss get models 3, 6 and 7 (none has pattern 14, which takes model 10)
		EnemyGenerator generator = SceneGenerator(new GameObject[25]);

		int[][] table = (int[][])typeof(EnemyGenerator).GetField("enemyTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
		int middle = System.Array.FindIndex(table, row => row[(int)EnemyGenerator.CREATE_PARAM.KIND] == (int)EnemyGenerator.ENEMY_KIND.MIDDLE);
		int[] models = table.Skip(middle + 1).Where(row => row[(int)EnemyGenerator.CREATE_PARAM.KIND] == (int)EnemyGenerator.ENEMY_KIND.STG_1_ZAKO)
			.Select(row => row[(int)EnemyGenerator.CREATE_PARAM.MODEL_INDEX]).ToArray();
		Assert.Equal(3, models.Length);
		Assert.Contains(models, m => m != 0);
	}
}
