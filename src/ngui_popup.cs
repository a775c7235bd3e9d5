using UnityEngine;

/// <summary>
/// Floating damage number (prefab Prefab/Other/Interface_Popup, made by Enemy on a hit while the
/// config's popup bit is on): shown over the hit point on the NGUI camera, it rises, fades out and
/// removes itself after LIFE_TIME.
/// </summary>
public class ngui_popup : MonoBehaviour
{
	private const float LIFE_TIME = 0.8f;
	// NGUIカメラ上の上昇速度(1秒あたり)
	private const float RISE_SPEED = 0.2f;

	private UILabel m_label;
	private float m_time;

	public void SetScore(Vector3 pos, int score)
	{
		m_label = GetComponentInChildren<UILabel>();
		m_label.text = score.ToString();

		// The hit point is projected with the play camera and put at the same screen point on the
		// NGUI camera.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		screenPos.z = 0f;
		transform.position = Ngui_Lib.GetCamera("Camera").ScreenToWorldPoint(screenPos);
		m_time = 0f;
	}

	void Update()
	{
		m_time += Time.deltaTime;
		transform.position += Vector3.up * RISE_SPEED * Time.deltaTime;

		Color col = m_label.color;
		col.a = 1f - m_time / LIFE_TIME;
		m_label.color = col;

		if(m_time >= LIFE_TIME){
			Destroy(gameObject);
		}
	}
}
