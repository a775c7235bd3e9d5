/*
 * Sets up a group of middle bosses. Ready sizes the per-slot arrays and picks random movement and
 * attack types. CreateEnemy then builds each boss through the Customizer given to
 * SetBossCustomizer and attaches a boss_middle configured with those types.
 */
using UnityEngine;


public class boss_middle_group : EnemyGroup
{
	private Customizer m_CustomizerScript;
	private int move_type;
	private int attack_type;

	public override void Init ()
	{
	}
	
	public void SetBossCustomizer(Customizer cutomizer) {
		m_CustomizerScript = cutomizer;
	}

	public override void Ready (int type, int num)
	{
		allNum = num;
		enemyGroupNum = num;
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		
		startTime = Time.time;
		appearTime = new float[enemyGroupNum];
		for (int i = 0; i < enemyGroupNum; i++) {
			enemyNum [i] = 1;
			// Each slot holds one boss, appearing 3 seconds after the previous one, so slot 2
			// appears at 6 seconds.
			appearTime [i] = 3.0f * i;
		}
		move_type = Random.Range(0, 3);
		attack_type = Random.Range(0, 10);
	}
	
	protected override Enemy CreateEnemy (int i)
	{
		int SelectBossNo = GameManager.GetStageNumber();
		// Seeding with the stage number makes the build repeat for the same stage. move_type and
		// attack_type were drawn in Ready, before this seed.
		Random.seed = SelectBossNo;
		m_CustomizerScript.build_middle_boss(SelectBossNo);
		
		GameObject enemyObject = GameObject.Find ("center_core_C(Clone)");
		// Renaming keeps the next Find from returning this boss again.
		enemyObject.name = "center_core_C";

		EnemyGroup.refEnemyObject[allNum] = enemyObject;

		Enemy addscript = enemyObject.AddComponent<boss_middle>();
		boss_middle _script              = (boss_middle)enemyObject.GetComponent("boss_middle");
		_script.SetType(move_type, attack_type);

		return addscript;
	}
}
