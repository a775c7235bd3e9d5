/*
 * Draws a debug menu of immediate-mode GUI buttons that start RMCDialog's four steps and open the
 * native app, plus a text area. The coroutines run on this component, which survives scene loads,
 * so a step started here keeps waiting for its dialog after a scene change.
 */
using UnityEngine;

public class RMCSampleButton : MonoBehaviour {

	private RMCDialog rmcDialog;
	/// <summary>
	/// Same find-or-create rule as RMCDialog.m_instance, so both resolve to the same component once
	/// one exists.
	/// </summary>
	private RMCDialog m_RMCDialog{
		get{ 
			if(rmcDialog == null){
				rmcDialog = FindObjectOfType(typeof(RMCDialog)) as RMCDialog;
				if (rmcDialog == null) {
					GameObject obj = new GameObject {name = "RMCDIalog"};
					rmcDialog = obj.AddComponent<RMCDialog>();
				}
			}
			return rmcDialog;
		}
	}

	private NativeInterfaceUtil m_NativeInterfaceUtil;

	private string sampleString = string.Empty;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		// Needs a scene object named exactly NativeInterfaceUtil; if none exists, Find returns
		// null and GetComponent throws.
		m_NativeInterfaceUtil = GameObject.Find("NativeInterfaceUtil").GetComponent<NativeInterfaceUtil>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	private void OnGUI(){
		if (GUI.Button(new Rect(50,100,200,100), "rmc_app_init")) {
			StartCoroutine(RMCDialog.m_instance.RMCAppInitExec());
		}
		if (GUI.Button(new Rect(50,200,200,100), " rmc_app_check")) {
			StartCoroutine(RMCDialog.m_instance.RMCAppCheckExec());
		}
		if (GUI.Button(new Rect(50,300,200,100), "rmc_app_start")) {
			StartCoroutine(RMCDialog.m_instance.RMCAppStartExec());
		}
		if (GUI.Button(new Rect(50,400,200,100), "rmc_app_end")) {
			StartCoroutine(m_RMCDialog.RMCAppEndExec(12));
		}
		if (GUI.Button(new Rect(50,500,200,100), "OpenElreLinApp")) {
			m_NativeInterfaceUtil.OpenElreLinApp();
		}
		// TextArea returns the edited text each frame; assigning it back keeps the edits.
		sampleString = GUI.TextArea(new Rect(50,600,400, 400), sampleString);
		
	}
}
