/*
 * Spawns twinkling star effects at random intervals and passes each star's size to the star's own
 * Eff_GlintStar script. Placement, rotation and size range depend on whether the "equip_new" scene
 * is loaded.
 */
using UnityEngine;

public class Eff_GlintStarGenerator : MonoBehaviour
{
	GameObject prefab_eff_glintstar;
	float timer;
	
	void Start()
	{
		prefab_eff_glintstar = Resources.Load("Prefab/Effect/Eff_GlintStar") as GameObject;
		timer = 1.0f;
	}

	void Update()
	{
		timer -= Time.deltaTime;
		if(timer < 0.0f)
		{
			// The first star appears after the one-second delay set in Start, and each later one
			// follows 0.1 to 0.5 seconds after the previous.
			timer = Random.Range(0.1f,0.5f);
			
			GameObject star = GameObject.Instantiate(prefab_eff_glintstar) as GameObject;
			Eff_GlintStar star_script = star.GetComponent("Eff_GlintStar") as Eff_GlintStar;
			
			float star_scale = 1.0f;
			
			Vector3 localStarPos = Vector3.zero;
			// The star is instantiated with no parent, so its local position is its world
			// position. In equip_new, stars scatter over a ±15 square on x/z at height -2.
			// Elsewhere they scatter over ±5 on x/y at z 0.
			if( Application.loadedLevelName == "equip_new" ){
				localStarPos.x += Random.Range(-15.0f,15.0f);
				localStarPos.z += Random.Range(-15.0f,15.0f);
				localStarPos.y = -2.0f;
			} else {
				localStarPos.x += Random.Range(-5.0f,5.0f);
				localStarPos.y += Random.Range(-5.0f,5.0f);
				localStarPos.z = 0.0f;
			}
			star.transform.localPosition = localStarPos;
			
			if( Application.loadedLevelName == "equip_new" ){
				star.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
				// Sizes come out as 0.02 to 0.2 in equip_new and 0.03 to 0.1 elsewhere, applied to
				// x and z only.
				star_scale = Random.Range( 1.0f, 10.0f ) * 0.02f;
			}
			else{
				star.transform.localRotation = Quaternion.Euler(270.0f,0.0f,0.0f);
				star_scale = Random.Range( 1.5f, 5.0f ) * 0.02f;
			}
			
			Vector3 localStarScale = new Vector3(star_scale,1.0f,star_scale);
			star_script.SetScale(localStarScale);
		}
	}
}
