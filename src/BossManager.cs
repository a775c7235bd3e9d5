using UnityEngine;

/// <summary>
/// Put on the built boss core (center_core_C) by Customizer.build. Registers the core as the boss
/// (EnemyGenerator ends the stage once it is destroyed), keeps the boss position for the defeat
/// effect, and gives the player's blade the boss parts it can target.
/// </summary>
public class BossManager : MonoBehaviour
{
	void Awake()
	{
		GameManager.SetBossObject(gameObject);
	}

	// EffectBossDeath starts where the boss was last seen.
	void Update()
	{
		GameManager.SetBossPosition(transform.position);
	}

	/// <summary>
	/// The objects of the boss parts (ChildParts) still under the core. Never null: empty once no
	/// part is left, and the blade then targets the core itself.
	/// </summary>
	public GameObject[] get_ChildPartsList()
	{
		ChildParts[] parts = GetComponentsInChildren<ChildParts>();
		GameObject[] list = new GameObject[parts.Length];
		for(int i = 0; i < parts.Length; i++)
		{
			list[i] = parts[i].gameObject;
		}
		return list;
	}
}
