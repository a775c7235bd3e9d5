/*
 * Supplies the result codes and message text the dialog coroutines act on: each step method logs a
 * constant and returns the ret field, and Message returns the text passed to the dialogs. ret
 * starts at -1 and nothing here changes it; the callers treat any negative value as a system
 * error. Message returns null.
 */
using UnityEngine;


public class RMCHelper {
	
	private const string APP_INIT_URL="http://rmc.example/proto";
	private const string APP_CHECK_URL ="http://rmc.example/proto";
	private const string APP_START_URL ="http://rmc.example/proto";
	private const string APP_END_URL="http://rmc.example/proto";

	/* 開発用定数 */
	private const string APP_ID="2015";
	private const string APP_VERSION="1";
	private const string URL_SCHEME="samplebrowser://sample_rmc";
	private int ret=-1;

	public RMCHelper(){
	}
	
	public	int Init(){
		Debug.Log ("**** Unity APP_INIT_URL: "+ APP_INIT_URL );
		return ret;
	}

	public	int Regist(string url){
		Debug.Log ("**** Unity APP_INIT_URL: "+ APP_INIT_URL );
		return ret;
	}
	
	public	int Check() {
		Debug.Log ("**** Unity APP_INIT_URL: "+ APP_INIT_URL );
		return ret;
	}

	public	int Start() {
		Debug.Log ("**** Unity APP_INIT_URL: "+ APP_INIT_URL );
		return ret;
	}

	public	int End(int score) {
		Debug.Log ("**** Unity APP_INIT_URL: "+ APP_INIT_URL );
		return ret;
	}

	public string Message() {
		string str=null;
		return str;
	}
}
