/// <summary>
/// Lays out a row of buttons each LateUpdate. GetButtomMarginX measures the span between
/// button_spr0 and button_spr3 once and turns it into a margin. CheckLine then places button_spr4
/// (showing button_line) at minus that margin, and CheckRanking places button_spr2 (showing
/// button_gamecenter) at plus it. A button_spr1 showing button_facebook is hidden by zero scale,
/// and OnDisable re-enables the component so the layout keeps being enforced.
/// </summary>
public class EquipPanel : UnityEngine.MonoBehaviour
{

	// ボタンの横幅
	private const float m_buttonWidth = 64f;
	// 位置調整が終わったか
	private bool m_LinePosIsDone = false;
	private bool m_SetFbPosIsDone = false;
	private bool m_GetButtomMarginXIsDone = false;
	// 各ボタン間のマージン
	private float m_ButtonMarginX;
	// ボーダーの横幅
	private float m_borderXRange;


	// Use this for initialization
	void Start ()
	{
	}
	
	void CheckLine ()
	{
		UnityEngine.Transform line_btn = transform.FindChild ("button_spr4");
		if (line_btn == null) {
			return;
		}

		UISprite line_sprite = line_btn.GetComponent<UISprite>();
		if(line_sprite == null)
		{
			return;		
		}
		if (!line_sprite.spriteName.Equals ("button_line")) {
			return;		
		}

		// Until the margin has been measured, m_ButtonMarginX is 0 and the button sits at x = 0.
		line_btn.localPosition = new UnityEngine.Vector3(m_ButtonMarginX * -1, line_btn.localPosition.y, line_btn.localPosition.z);
	}

	// Lineボタン
	void SetLineActive (bool _isActive)
	{

		// Runs once, as SetFbButtonPos does.
		if(m_LinePosIsDone == true) {
			return;		
		}

		if(transform.FindChild("button_spr4") == null) {
			return;		
		}

		UnityEngine.Transform line_btn = transform.FindChild("button_spr4");
		line_btn.gameObject.SetActive(_isActive);

		m_LinePosIsDone = true;
	}
	void CheckRanking ()
	{
		UnityEngine.Transform ranking_btn = transform.FindChild("button_spr2");
		if (ranking_btn == null) {
			return;
		}

		UISprite ranking_sprite = ranking_btn.GetComponent<UISprite>();
		if(ranking_sprite == null) {
			return;
		}

		if (!ranking_sprite.spriteName.Equals ("button_gamecenter")) {
			return;		
		}

		ranking_btn.localPosition = new UnityEngine.Vector3(m_ButtonMarginX, ranking_btn.localPosition.y, ranking_btn.localPosition.z);
	}

	void SetFbButtonPos() {
		if(m_SetFbPosIsDone == true) {
			return;
		}

		if(transform.FindChild("button_spr1") == null) {
			return;
		}

		UnityEngine.Transform fb_button = transform.FindChild("button_spr1");
		fb_button.localPosition = new UnityEngine.Vector3(0, fb_button.localPosition.y, fb_button.localPosition.z);

		m_SetFbPosIsDone = true;
	}

	void GetButtomMarginX() {
		if(m_GetButtomMarginXIsDone == true) {
			return;		
		}

		// ボーダーの幅とってくる
		if(UnityEngine.GameObject.Find("button_spr0") == null || UnityEngine.GameObject.Find("button_spr3") == null) {
			return;
		}
		float button_pos_0 = UnityEngine.Mathf.Abs(UnityEngine.GameObject.Find("button_spr0").transform.localPosition.x);
		float button_pos_1 = UnityEngine.Mathf.Abs(UnityEngine.GameObject.Find("button_spr3").transform.localPosition.x);

		// ボーダーの幅
		m_borderXRange = button_pos_0 + button_pos_1;

		// 間隔隔てるマージン
		float totalWidth, totalMarginX;
		int buttonNum = 2;
		// Two buttons plus one extra width gives 64 * 2 + 64 = 192. For example, border xs of -160
		// and 160 give a range of 320 and a leftover of 128; 128 / 3 ≈ 42.67, then 42.67 / 2 + 32
		// ≈ 53.33 is the final offset.
		totalWidth = m_buttonWidth * buttonNum + m_buttonWidth;
		totalMarginX = m_borderXRange - totalWidth;
		m_ButtonMarginX = totalMarginX / 3;
		float buttonmargin = m_ButtonMarginX / 2 + 32;
		m_ButtonMarginX = buttonmargin;

		m_GetButtomMarginXIsDone = true;
	}

	void LateUpdate ()
	{

		GetButtomMarginX();
		CheckLine ();
		CheckRanking();

		if(transform.FindChild("button_spr1") == null) {
			return;
		}

		if (transform.FindChild("button_spr1").GetComponent<UISprite>().spriteName.Equals("button_facebook")) {
			// Zero scale hides the facebook button while leaving it active.
			transform.FindChild("button_spr1").localScale = UnityEngine.Vector3.zero;
		}
	}

	void OnDisable ()
	{
		enabled = true;
	}
}
