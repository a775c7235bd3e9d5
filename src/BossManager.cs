using UnityEngine;

/// <summary>
/// Put on the built boss core (center_core_C) by Customizer.build. Gives the player's blade the
/// boss parts it can target.
/// </summary>
public class BossManager : MonoBehaviour
{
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
