using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The Play scene's boss as EnemyGenerator and Customizer join it: the generator builds the boss
/// once vanguard time is over and ends the stage when the boss is gone; the surprise (old) boss
/// spawned by a boss wave is handed on to OldBossScene through GameManager.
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
}
