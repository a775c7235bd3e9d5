/*
 * Moves the attached object in a frame-driven sweep. Its x swings between screen-edge bounds
 * computed once in Awake, while its z rises and falls between about 0 and 4. It also holds a
 * PlayerGun handed in through SetGunScript and returns it through the GetGunScript override.
 */
using UnityEngine;

public class EquipPlayerController : PlayerController
{
	const float MAX_SPEED = 6f;
	private PlayerGun m_GunScript;
	
	private float m_TurnLeft;
	private float m_TurnRight;
	private float m_Speed;
	
	private float m_height;
	private bool m_height_flg;
	
	private bool m_turn_flg;
	
	// Use this for initialization
	void Awake ()
	{
		// refTransform is inherited. It is cached here because Update writes to it every frame.
		refTransform = transform;
		
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		// The z component is the camera's y height, used as the depth for ScreenToWorldPoint. This
		// turns 10% and 90% of the screen width into the world x values that bound the sweep.
		Vector3 left_pos = new Vector3(Screen.width * 0.1f,0.0f,cam.transform.position.y);
		Vector3 right_pos = new Vector3(Screen.width * 0.9f,0.0f,cam.transform.position.y);
		
		m_TurnLeft = cam.ScreenToWorldPoint(left_pos).x;
		m_TurnRight = cam.ScreenToWorldPoint(right_pos).x;
		
		m_Speed = MAX_SPEED;
		
		m_height = 0;
		m_height_flg = false;
		
		m_turn_flg = false;
		m_Speed = 0;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// m_Speed is used as the local x coordinate, not as a velocity. It falls 0.11 per frame
		// until the world x passes m_TurnLeft, then rises until it passes m_TurnRight. Steps are
		// not scaled by deltaTime.
		if (m_turn_flg == false) {
			m_Speed -= 0.11f;
			if (this.refTransform.position.x < m_TurnLeft) {
				m_turn_flg = true;
			}
		} else {
			m_Speed += 0.11f;
			if (this.refTransform.position.x > m_TurnRight) {
				m_turn_flg = false;
			}
		}
		
		// The height climbs 0.02 per frame and passes 4 after about 201 frames. It then falls
		// until it drops just below 0 and turns again.
		if (m_height_flg == false ) {
			m_height += 0.02f;
			if (m_height > 4) {
				m_height_flg = true;
			}
		} else {
			m_height -= 0.02f;
			if (m_height < 0) {
				m_height_flg = false;
			}
		}
			
		Vector3 local_pos = new Vector3(m_Speed,0,m_height);
		this.refTransform.localPosition = local_pos;
	}
	
	public override PlayerGun GetGunScript()
	{
		return m_GunScript;
	}
	
	public void SetGunScript(PlayerGun p_gun)
	{
		m_GunScript = p_gun;
	}
	
}
