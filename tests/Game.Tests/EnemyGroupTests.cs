using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The Play scene's zako waves as EnemyGenerator runs them: its Awake builds one group per pattern,
/// CreateEnemyGroup calls Ready(model, count) and EachUpdate calls Update every frame until it
/// returns false, then waits for IsDisappearEnemy. The scene's models are stand-in prefabs: an
/// Enemy (model 0..10) and an EnemyGoast leader (model 11), each with a CharacterController.
/// </summary>
public class EnemyGroupTests
{
	static int s_prefabCount;

	// A prefab asset (not in the scene) carrying the given script, as the scene's model table has.
	static GameObject Prefab(Type script)
	{
		GameObject prefab = (GameObject)Resources.Load("Prefab/EnemyGroupTests/model" + s_prefabCount++, typeof(GameObject));
		prefab.AddComponent<CharacterController>();
		Enemy enemy = (Enemy)prefab.AddComponent(script);
		enemy.moveVelocity = 10f;
		return prefab;
	}

	static EnemyGroup[] StartGenerator()
	{
		BaseClassesTests.InitScreen(30f);

		GameObject[] models = new GameObject[25];
		GameObject zako = Prefab(typeof(Enemy));
		for (int i = 0; i <= 10; i++) models[i] = zako;
		models[11] = Prefab(typeof(EnemyGoast));

		// The boss builder the generator looks up; no boss is built in these waves.
		new GameObject("BossCustmizer").AddComponent<Customizer>().enabled = false;

		// Inactive until the scene's model table is set, as the scene loads it before Awake.
		GameObject generatorObject = new GameObject("EnemyGenerator");
		generatorObject.SetActive(false);
		EnemyGenerator generator = generatorObject.AddComponent<EnemyGenerator>();
		generator.enemyPrefab = models;
		generator.enabled = false;	// the test plays the generator's part for one wave
		generatorObject.SetActive(true);

		return (EnemyGroup[])typeof(EnemyGenerator).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
	}

	[Theory]
	[InlineData(15, 3)]
	[InlineData(10, 3)]		// ghost
	[InlineData(11, 3)]
	[InlineData(12, 3)]
	[InlineData(14, 10)]	// the generator always gives pattern 14 model 10
	public void WaveSpawnsItsEnemiesMovesThemDownTheirRouteAndEnds(int pattern, int model)
	{
		EnemyGroup group = StartGenerator()[pattern];
		group.Ready(model, 20);	// count as the generator gives it below stage 20
		int total = group.EnemyAllNum();
		Assert.InRange(total, 20, 22);

		// Spawn point and time of each enemy the wave made, and how far down the screen it got.
		var seen = new Dictionary<Enemy, (Vector3 start, float time, float down)>();
		bool running = true;
		for (float t = 0f; running && t < 20f; t += PlayerLoop.FrameSeconds)
		{
			PlayerLoop.Step();
			running = group.Update();
			foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
			{
				if (enemy is EnemyGoast) continue;
				Vector3 p = enemy.transform.position;
				if (!seen.TryGetValue(enemy, out var s)) seen[enemy] = (p, Time.time, 0f);
				else seen[enemy] = (s.start, s.time, Math.Max(s.down, s.start.z - p.z));
			}
		}

		Assert.Equal(total, seen.Count);
		foreach (var s in seen.Values)
			if (s.time < Time.time - 1f) Assert.True(s.down > 1f, "moved down its route");

		// The player shoots down whatever is left; then the wave is over and gone.
		foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
			if (!(enemy is EnemyGoast)) enemy.SetDeath();
		Assert.True(PlayerLoop.RunUntil(() => !group.Update() && group.IsDisappearEnemy(), 2f));
	}

	[Theory]
	[InlineData(16)]
	[InlineData(18)]
	public void FollowersKeepTracingTheLeaderPathAfterTheRouteRecordWrapsAround(int pattern)
	{
		EnemyGroup group = StartGenerator()[pattern];
		group.Ready(3, 20);

		// Followers replay the leader's path a step a frame; none ever jumps back to a spawn point.
		var last = new Dictionary<Enemy, Vector3>();
		for (float t = 0f; t < 12f; t += PlayerLoop.FrameSeconds)
		{
			PlayerLoop.Step();
			Assert.True(group.Update());
			foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
			{
				if (enemy is EnemyGoast) continue;
				Vector3 p = enemy.transform.position;
				if (last.TryGetValue(enemy, out Vector3 before))
					Assert.True(Vector3.Distance(p, before) < 2f, $"jumped at {t:0.00}s from {before} to {p}");
				last[enemy] = p;
			}
		}
		Assert.True(last.Count >= 20);
	}

	[Fact]
	public void FormationTwoWavesAlsoFlyTheLastRowOfGuidePathsThirteenAndFourteen()
	{
		StartGenerator();	// the scene's model table, with the guide body at 11
		UnityEngine.Random.seed = 11;	// fixed draws; row 5 comes up within these 30 waves

		// Each wave built as the generator's CreateEnemyGroup builds one of group pattern 2.
		for (int wave = 0; wave < 30; wave++)
		{
			EnemyGroup group = new Enemy_Compliance_Group_02();
			group.Init();
			group.Ready(3, 10);
			PlayerLoop.Step();
			Assert.True(group.Update());
		}
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Enemy_Compliance_Ghost_13>());
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Enemy_Compliance_Ghost_14>());
	}

	[Fact]
	public void RingWaveGuideThatFallsPastTheBottomEdgeIsMarkedOffScreen()
	{
		StartGenerator();
		// Built as CreateEnemyGroup builds group pattern 0 with ghost type 0; the guide moves on its own.
		EnemyGroup group = new Enemy_Compliance_Group_00();
		group.Init();
		group.SetGhostType(0);
		group.Ready(3, 8);
		Enemy_Compliance_Ghost guide = UnityEngine.Object.FindObjectsOfType<Enemy_Compliance_Ghost_00>()[0];

		Assert.True(PlayerLoop.RunUntil(() => guide.transform.position.z < MyMath.GetScreenBottomOfWorld(), 30f));
		Assert.True(guide.get_ScreenOut_Flg());
	}
}
