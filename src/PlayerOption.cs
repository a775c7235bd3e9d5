/*
 * Drives one option unit that fires from its own position every frame through the PlayerGun passed
 * to SetScript and, unless roll_stop is set, spins in place.
 */
using UnityEngine;

public class PlayerOption : MonoBehaviour
{
	private Transform	refTransform;
	private PlayerGun	refGunScript;
	public  bool roll_stop;

	// Use this for initialization
	protected void Awake()
	{
		refTransform = transform;
		roll_stop = false;
	}

	// Update is called once per frame
	void Update () {

		// Nothing fires or rotates until SetScript has supplied a gun.
		if(refGunScript == null) {
			Debug.Log("ないよ");
			return;
		}

		refGunScript.CreateOptionVulcan( refTransform.position );

		if( roll_stop==true )return;
		//回転
		Quaternion lookRotation = refTransform.rotation;
		// Tilted 270 degrees about X, then spun about Y at 200 degrees per second of Time.time.
		lookRotation = Quaternion.AngleAxis( 270.0f, Vector3.right ) * Quaternion.AngleAxis( Time.time * 200, Vector3.up );
		refTransform.rotation = lookRotation;

	}
	
	public void SetPosition( Vector3 position ) {
		refTransform.position = position;
	}

	public Vector3 GetPosition(){
		return refTransform.position;
	}

	public void SetScript( PlayerGun script ) {
		refGunScript = script;
	}
}
