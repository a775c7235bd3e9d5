/*
 * Sends the game's server calls and plain file downloads through Unity's WWW and reports their
 * status through flags that callers poll. WwwRequest starts a coroutine for one eStub value. That
 * coroutine gets the JSON body from the matching Www*Data singleton, builds the URL and headers,
 * and signs most calls with an HMAC-SHA1 Authorization header. After the response arrives, it
 * passes the text back to that singleton's parser. Callers wait for IsEnd and then read IsSuccess
 * or GetError; FileRead is polled with IsReadFile instead. Both coroutines write the same success
 * and error fields, so overlapping them mixes their results.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;
using UnityEngine;

public class NetworkUtility : MonoSingleton<NetworkUtility> {

	public enum eError{
	ACCESS,
	RANKING,
	}
	
	#region  server
	/// <summary>
	/// Base address that every endpoint path below is appended to, unless GAME_SERVER_URL overrides
	/// it in _GetUrl.
	/// </summary>
	private const string LANVIVIA_URL = "http://game-server.example/";
	public const string LANVIVIA_ASSET_URL = "http://game-server.example/asset/";
	private const string PRODUCT_KEY = "YOUR_PRODUCT_KEY";
	private const string PRODUCT_SECRET = "YOUR_PRODUCT_SECRET";
	
	/// <summary>
	/// Paths are relative with no leading slash, so any base address must end in "/".
	/// </summary>
	private const string COM_CHECK_URL = "ggeservlet/comcheck";
	private const string INIT_URL = "ggeservlet/init";
	private const string RESUME_URL = "ggeservlet/resume";
	private const string NAME_URL = "ggeservlet/name";
	private const string STAGE_URL = "ggeservlet/stage";
	private const string START_URL = "ggeservlet/start";
	private const string RESULT_SCORE_URL = "ggeservlet/resultscore";
	private const string RANKING_URL = "ggeservlet/ranking";
	private const string PRIZE_RETURN_URL = "ggeservlet/prizecommit";
	private const string PRESENT_RETURN_URL = "ggeservlet/presentcommit";
	private const string FB_SET_URL = "ggeservlet/fbset";
	private const string LEVEL_URL = "ggeservlet/level";		//back用レベル情報
	private const string PRIZE_ADD_URL = "ggeservlet/prizeadd";
	private const string PRESENT_ADD_URL = "ggeservlet/presentadd";
	private const string BOOT_URL = "boot.php";
	private const string NGWORD_URL = "ngword.php";
	
	private const string SERVER_TIME_URL = "time.php";
	private const string REWARD_URL = "reward_req.php";
	private const string REWARD_RETURN_URL = "reward_commit.php";


	/// <summary>
	/// Chooses which day's ranking is requested; each value is paired with one RANKING_* stub in
	/// _GetPost.
	/// </summary>
	public enum eRankingDay
	{
		DAY_BEFORE_YESTERDAY,
		YESTERDAY,
		TODAY,
		
	}
	
	/// <summary>
	/// One value per server call; _GetUrl, _GetHeaders, _GetPost and the response switch in
	/// _WwwRequest each switch on it. A new call needs a case in all four.
	/// </summary>
	public enum eStub{
		COM_CHECK,
		INIT,
		RESUME,
		NAME,
		STAGE,
		START,
		BOOT,
		PRIZE_RETURN,
		PRESENT_RETURN,
		RESULT_SCORE,
		RESULT_02,
		RANKING_DAY_BEFORE_YESTERDAY,
		RANKING_YESTERDAY,
		RANKING_TODAY,
		NGWORD,
		
		SERVER_TIME,
		
		REWARD,
		REWARD_RETURN,
		
		FB_SET,
		LEVEL,
		PRIZE_ADD,
		PRESENT_ADD,
	}
	
	[SerializeField]
	TextAsset m_SpriteInitCsv;
	
	//ダウンロードデータ
	private string m_WwwData = null;
	
	//エラーテキスト
	private string m_WwwError = null;
	
	//通信成功
	private bool m_WwwSuccess = false;
	
	//通信終了
	private bool m_WwwEnd = true;
	
	
	/// <summary>
	/// Holds the last FileRead download; the GetReadFile* accessors read from it until the next
	/// FileRead replaces it.
	/// </summary>
	WWW m_WwwFileRead = null;
	
	/// <summary>
	/// Set false when a FileRead starts and true when it finishes, whether it succeeded or not.
	/// </summary>
	private bool m_FileRead = false;
	
	
	/// <summary>
	/// Transport error text from the last request, cleared at the start of each result.
	/// </summary>
	private string m_ErrorLog;
	
	/// <summary>
	/// Resets the status fields so that IsEnd reports true before any request has been made.
	/// </summary>
	void Awake()
	{
		
		m_WwwData = null;
		m_WwwError = null;
		m_WwwSuccess = false;
		m_WwwEnd = true;
		
		m_WwwFileRead = null;
		
		m_FileRead = false;
	}
	
		
	/// <summary>
	/// Coroutine behind WwwRequest. It clears the status flags first, so only the most recent
	/// request's outcome is kept. Callers wait for m_WwwEnd before reading m_WwwSuccess.
	/// </summary>
	IEnumerator _WwwRequest(eStub stub, string[] param)
	{	
		m_WwwData = null;
		m_WwwError = null;
		m_WwwSuccess = false;
		m_WwwEnd = false;
			
		// Null for COM_CHECK and SERVER_TIME, which are sent without a body.
		string post = _GetPost(stub, param);
		
		// Strips all spaces, tabs and newlines from the JSON, including any inside string values.
		// For example, {"a": "b c"} becomes {"a":"bc"}.
		if(post != null){
			post = post.Replace(" ", string.Empty);
			post = post.Replace("\r\n", string.Empty);
			post = post.Replace("\n", string.Empty);
			post = post.Replace("\t", string.Empty);
		}
		
		Debug.Log(post);
		
		string url = _GetUrl(stub);
		
		Debug.Log(url);
		
		// Builds the headers, including a fresh nonce, even for stubs that are sent without
		// headers.
		Dictionary<string, string> header = _GetHeaders(stub);

		WWW www = null;
		
		
		// COM_CHECK and SERVER_TIME are sent as plain GETs with no body or headers. Every other
		// stub is POSTed with the UTF-8 body and the headers built above.
		switch(stub){
		
		case eStub.COM_CHECK:
			www = new WWW(url);
		break;

		case eStub.SERVER_TIME:
			www = new WWW(url);
		break;
		
		default:			
			www = new WWW(url, Encoding.UTF8.GetBytes(post), header);
		break;
		}
		
	
		Debug.Log("通信開始 : " + stub);
		
		// Suspends the coroutine until the download finishes; control resumes on a later frame.
		yield return www;
		
		Debug.Log("通信終了 : " + stub);

		// Cleared before the outcome is known, so a successful call leaves it empty.
		m_ErrorLog = string.Empty;
		
		if(www == null){
			
			Debug.Log("Server Error!!!");
			
		}
		else if (www.error != null) {

			m_WwwError = www.error;
			
			Debug.Log("WWW ERROR!!!" + stub);
			
			Debug.Log("URL " +_GetUrl(stub));
						
			Debug.Log("---" + www.error + "---");
			
			m_ErrorLog = www.error;
			
			if(m_ErrorLog.IndexOf("http:") > 0){
				m_ErrorLog = string.Empty;
			}
			
		}else{
			
			Debug.Log("通信成功");

			Debug.Log(www.text);
			
			// m_WwwSuccess takes the parser's return value, so a response that arrives but does
			// not parse still counts as a failure. A stub with no case here, such as BOOT, leaves
			// it false.
			switch(stub){
			case eStub.COM_CHECK:		m_WwwSuccess = WwwComCheckData.instance.SetData(www.text);			break;
			case eStub.INIT:			m_WwwSuccess = WwwInitData.instance.SetData(www.text);				break;
			case eStub.RESUME:			m_WwwSuccess = WwwResumeData.instance.SetData(www.text);				break;
			case eStub.NAME:			m_WwwSuccess = WwwNameData.instance.SetData(www.text);				break;
			case eStub.STAGE:			m_WwwSuccess = WwwStageData.instance.SetData(www.text);				break;
			case eStub.START:			m_WwwSuccess = WwwStartData.instance.SetData(www.text);				break;
			case eStub.PRIZE_RETURN:		m_WwwSuccess = WwwPrizeData.instance.SetData(www.text);				break;
			// Both prize and present commits are parsed by the same data object; _GetPost tells
			// them apart by passing 0 or 1.
			case eStub.PRESENT_RETURN:	m_WwwSuccess = WwwPrizeData.instance.SetData(www.text);				break;
			case eStub.PRESENT_ADD:		m_WwwSuccess = WwwPrizeAddData.instance.SetData(www.text);			break;
			case eStub.PRIZE_ADD:		m_WwwSuccess = WwwPrizeAddData.instance.SetData(www.text);			break;
			case eStub.RESULT_SCORE:		m_WwwSuccess = WwwResultScoreData.instance.SetData(www.text);			break;
			case eStub.RESULT_02:		m_WwwSuccess = WwwResultData02.instance.SetData(www.text);			break;
			// All three ranking days share one parser and one URL; only the body differs.
			case eStub.RANKING_DAY_BEFORE_YESTERDAY:	
			case eStub.RANKING_YESTERDAY:	
			case eStub.RANKING_TODAY:	m_WwwSuccess = WwwRankingData.instance.SetData(www.text);			break;
			case eStub.NGWORD:			m_WwwSuccess = WwwNgwordData.instance.SetData(www.text);				break;
			
			case eStub.SERVER_TIME:		m_WwwSuccess = WwwServerTimeData.instance.SetBattingData(www.text);	break;

			case eStub.REWARD:			m_WwwSuccess = WwwRewardData.instance.SetBattingData(www.text);		break;
			case eStub.REWARD_RETURN:	m_WwwSuccess = WwwRewardData.instance.SetBattingDataReturn(www.text);		break;
			
			case eStub.FB_SET:	m_WwwSuccess = WwwFbSetData.instance.SetData(www.text);		break;
			case eStub.LEVEL:	m_WwwSuccess = WwwLevel.instance.SetData(www.text);		break;
			
			}
			
		}

		// Set only after the result has been stored, so a caller polling IsEnd sees a finished,
		// consistent status.
		m_WwwEnd = true;
		
		yield break;
		
	}

	/// <summary>
	/// オーソリゼーションへッダを取得する.
	/// </summary>
	/// <param name="func"> リクエストのHTTPメソッド(GET/POST等) </param>
	/// <param name="url"> リクエストのURL </param>
	/// <returns> オーソリゼーションへッダ文字列 </returns>
	private string _GetSignature(string func, string url)
	{
	    // Builds the Authorization value for one request. The result is a comma-separated list of
	    // timestamp, product_key, nonce and signature, each value quoted and percent-encoded.
	    string authorization = null;
	    string signature = null;
	 	   
		var product_key = PRODUCT_KEY;	//->プロダクトキー
		var product_secret = PRODUCT_SECRET;	//->プロダクトシークレット
		// The timestamp is only the millisecond part of the local clock (0–999), sent as text. The
		// nonce is a new GUID on every call.
		var timestamp = DateTime.Now.Millisecond.ToString();
		var nonce = System.Guid.NewGuid ().ToString ();
		var method = func.Trim ();
		var path = url.Trim ();
		// The parameters are joined in alphabetical key order as nonce, product_key, timestamp.
		// The receiving side has to rebuild the same string for the signatures to match.
		var base_entity = Uri.EscapeDataString ("nonce")+ "=" + Uri.EscapeDataString (nonce) + "&"
		+ Uri.EscapeDataString ("product_key")+ "=" + Uri.EscapeDataString (product_key) + "&"
		+ Uri.EscapeDataString ("timestamp")+ "=" + Uri.EscapeDataString (timestamp);
		// The base string is METHOD&path&params, with each part percent-encoded again, so the "="
		// and "&" inside the params become %3D and %26.
		var base_string = Uri.EscapeDataString (method)+ "&"
		+ Uri.EscapeDataString (path)+ "&"
		+ Uri.EscapeDataString (base_entity);

		byte[] base_data = Encoding.UTF8.GetBytes(base_string);
		byte[] secret_data = Encoding.UTF8.GetBytes(product_secret);
		// The key is the UTF-8 bytes of the product secret, and the message is the base string.
		var hmac_sha1 = new HMACSHA1(secret_data);
		HMACSHA1 hmac = hmac_sha1 as HMACSHA1;
		hmac.Initialize();

		// HMAC-SHA1 yields 20 bytes.
		byte[] hashedDataBytes = hmac.ComputeHash(base_data);
        
 		// ハッシュ値を16進文字列に変換
		StringBuilder hashValue = new StringBuilder();
		foreach (byte b in hashedDataBytes)
		{
		     // Each byte becomes two lowercase hex digits. For example, 0x0A becomes "a" and is
		     // padded to "0a", giving 40 characters in total. That 40-character string is then
		     // Base64-encoded as text, giving 56 characters.
		     string hex = Convert.ToString(0xff & b, 16);
		     if (hex.Length == 1) hashValue.Append("0");
		     hashValue.Append(hex);
		}
		signature = hashValue.ToString ();
        
        
		// 署名文字列 base64encode
		signature = Convert.ToBase64String(Encoding.UTF8.GetBytes(signature));
		
		// The timestamp and nonce must be the same values that were signed above, so both are
		// reused rather than generated again.
		authorization = Uri.EscapeDataString ("timestamp")+ "=\"" + Uri.EscapeDataString (timestamp) + "\","
		+ Uri.EscapeDataString ("product_key")+ "=\"" + Uri.EscapeDataString (product_key) + "\","
		+ Uri.EscapeDataString ("nonce")+ "=\"" + Uri.EscapeDataString (nonce) + "\","
		+ Uri.EscapeDataString ("signature")+ "=\"" + Uri.EscapeDataString (signature) + "\"";
 
		return authorization;
	}
	
	/// <summary>
	/// Every request gets JSON Accept and Content-type headers. Every stub except COM_CHECK also
	/// gets an Authorization header, signed as POST over the full URL.
	/// </summary>
	private Dictionary<string, string> _GetHeaders(eStub stub){
		
		Dictionary<string, string> headers = null;
		
		headers = new Dictionary<string, string>();
		headers["Accept"] = "application/json";
		headers["Content-type"] = "application/json; charset=utf8";		
		
		switch(stub){
		
		case eStub.INIT:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.RESUME:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));			break;
		case eStub.NAME:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.STAGE:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.START:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.BOOT:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.PRIZE_RETURN:		headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.PRESENT_RETURN:	headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.RESULT_SCORE:		headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.RESULT_02:		headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.RANKING_DAY_BEFORE_YESTERDAY:
		case eStub.RANKING_YESTERDAY:
		case eStub.RANKING_TODAY:	headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		case eStub.NGWORD:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));															break;
		
		case eStub.SERVER_TIME:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));						break;
		case eStub.REWARD:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));							break;
		case eStub.REWARD_RETURN:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));					break;
		
		case eStub.FB_SET:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));					break;
		case eStub.LEVEL:			headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));					break;
		case eStub.PRIZE_ADD:		headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));					break;
		case eStub.PRESENT_ADD:		headers["Authorization"] = _GetSignature("POST", _GetUrl(stub));					break;
		}
		
		return headers;
		
	}
	
	/// <summary>
	/// Returns the JSON body for a stub by asking its data singleton, or null when the stub has no
	/// case here.
	/// </summary>
	private string _GetPost(eStub stub, string[] param){
				
		string post = null;
		
		switch(stub){
		
		case eStub.INIT:		post = WwwInitData.instance.GetSendJson();				break;
		case eStub.RESUME:		post = WwwResumeData.instance.GetSendJson();				break;
		case eStub.NAME:		post = WwwNameData.instance.GetSendJson();				break;
		case eStub.STAGE:		post = WwwStageData.instance.GetSendJson(param);				break;
		case eStub.START:		post = WwwStartData.instance.GetSendJson(param);				break;
		// The same builder serves both commits: 0 selects the prize form and 1 the present form.
		case eStub.PRIZE_RETURN:	post = WwwPrizeData.instance.GetSendJson(0);				break;
		case eStub.PRESENT_RETURN:post = WwwPrizeData.instance.GetSendJson(1);				break;
		case eStub.RESULT_SCORE:	post = WwwResultScoreData.instance.GetSendJson();				break;
		case eStub.RESULT_02:	post = WwwResultData02.instance.GetSendJson();				break;
		
		// Ranking calls read param[0], so WwwRequest must be given at least one extra argument for
		// them. An empty array throws here.
		case eStub.RANKING_DAY_BEFORE_YESTERDAY:	
			post = WwwRankingData.instance.GetSendJson(
				eStub.RANKING_DAY_BEFORE_YESTERDAY,
				eRankingDay.DAY_BEFORE_YESTERDAY,
				param[0]
			);
		break;
		
		case eStub.RANKING_YESTERDAY:	
			post = WwwRankingData.instance.GetSendJson(
				eStub.RANKING_YESTERDAY,
				eRankingDay.YESTERDAY,
				param[0]
			);
		break;
		
		case eStub.RANKING_TODAY:	
			post = WwwRankingData.instance.GetSendJson(
				eStub.RANKING_TODAY,
				eRankingDay.TODAY,
				param[0]
			);
		break;
		
		
		case eStub.NGWORD:		
			post = WwwNgwordData.instance.GetSendJson();
		break;
		
		// Left null on purpose; SERVER_TIME is sent as a GET in _WwwRequest.
		case eStub.SERVER_TIME:		
		break;
		
		case eStub.REWARD:
			post = WwwRewardData.instance.GetSendJson();
		break;
		case eStub.REWARD_RETURN:
			post = WwwRewardData.instance.GetSendJsonReturn();
		break;
		
		case eStub.FB_SET:	post = WwwFbSetData.instance.GetSendJson(param);	break;
		case eStub.LEVEL:	post = WwwLevel.instance.GetSendJson(param);	break;
		
		case eStub.PRIZE_ADD:		post = WwwPrizeAddData.instance.GetSendJson();				break;
		case eStub.PRESENT_ADD:	post = WwwPrizeAddData.instance.GetSendJson();				break;
		}
		
		return post;
	}
	
	/// <summary>
	/// Returns the base address plus the endpoint path. The environment variable is read again on
	/// every call, and a stub with no case returns null.
	/// </summary>
	private string _GetUrl(eStub stub){
		
		string url = null;
		string LANVIVIA_URL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? NetworkUtility.LANVIVIA_URL;	// server base: env GAME_SERVER_URL, else the constant
		
		
		switch(stub){
		case eStub.COM_CHECK:		url = LANVIVIA_URL + COM_CHECK_URL;		break;
		
		case eStub.INIT:			url = LANVIVIA_URL + INIT_URL;				break;
		case eStub.RESUME:		url = LANVIVIA_URL + RESUME_URL;				break;
		case eStub.NAME:			url = LANVIVIA_URL + NAME_URL;				break;
		case eStub.STAGE:		url = LANVIVIA_URL + STAGE_URL;				break;
		case eStub.START:		url = LANVIVIA_URL + START_URL;				break;
		case eStub.BOOT:		url = LANVIVIA_URL + BOOT_URL;				break;
		
		case eStub.PRIZE_RETURN:		url = LANVIVIA_URL + PRIZE_RETURN_URL;				break;
		case eStub.PRESENT_RETURN:	url = LANVIVIA_URL + PRESENT_RETURN_URL;				break;
		case eStub.RESULT_SCORE:		url = LANVIVIA_URL + RESULT_SCORE_URL;				break;
		// RESULT_02 is posted to the same endpoint as RESULT_SCORE but parsed by its own data
		// object.
		case eStub.RESULT_02:		url = LANVIVIA_URL + RESULT_SCORE_URL;				break;
		
		case eStub.RANKING_DAY_BEFORE_YESTERDAY:		
		case eStub.RANKING_YESTERDAY:	
		case eStub.RANKING_TODAY:	
			url = LANVIVIA_URL + RANKING_URL;				break;
		
		case eStub.NGWORD:		url = LANVIVIA_URL + NGWORD_URL;		break;
		
		
		case eStub.SERVER_TIME:		url = LANVIVIA_URL + SERVER_TIME_URL;		break;
		
		case eStub.REWARD:		url = LANVIVIA_URL + REWARD_URL;		break;
		case eStub.REWARD_RETURN:		url = LANVIVIA_URL + REWARD_RETURN_URL;		break;
		
		case eStub.FB_SET:		url = LANVIVIA_URL + FB_SET_URL;				break;
		case eStub.LEVEL:		url = LANVIVIA_URL + LEVEL_URL;				break;
		
		case eStub.PRIZE_ADD:		url = LANVIVIA_URL + PRIZE_ADD_URL;				break;
		case eStub.PRESENT_ADD:	url = LANVIVIA_URL + PRESENT_ADD_URL;				break;
		
		}
		
		return url;
	}



	/// <summary>
	/// リクエストを行う
	/// </summary>
	public void WwwRequest(eStub stub, params string[] param)
	{
		// Starts the request on this MonoBehaviour, so it stops if the object is disabled or
		// destroyed. If no extra arguments are given, param is an empty array.
		StartCoroutine(_WwwRequest(stub, param));
	}

	public string GetData(){
		return m_WwwData;
	}
	
	public string GetError(){
		return m_WwwError;
	}
	
	/// <summary>
	/// Only meaningful once IsEnd returns true, because the flag is reset to false when a request
	/// starts.
	/// </summary>
	public bool IsSuccess(){
		return m_WwwSuccess;
	}
	
	public bool IsEnd(){
		return m_WwwEnd;
	}
	
	
	/// <summary>
	/// Downloads any URL without a body, headers or parsing. It shares m_WwwSuccess with
	/// _WwwRequest but signals completion through m_FileRead. m_WwwError is only written when the
	/// download fails.
	/// </summary>
	IEnumerator _FileRead(string url){
		
		if(m_WwwFileRead != null){
			m_WwwFileRead = null;
		}
		
		m_WwwSuccess = false;
		m_FileRead = false;
		
		// Replacing the handle here means the GetReadFile* accessors return the new, unfinished
		// download until it completes.
		m_WwwFileRead = new WWW(url);
		
		yield return m_WwwFileRead;
		
		if(m_WwwFileRead == null){
			
			Debug.Log("Server Error!!!");
			
		}
		else if (m_WwwFileRead.error != null) {

			m_WwwError = m_WwwFileRead.error;
			Debug.Log("error: " + m_WwwFileRead.error + " url: " + m_WwwFileRead.url);
			Debug.Log(m_WwwFileRead.error);
		}else{
			m_WwwSuccess = true;
			Debug.Log(m_WwwFileRead.text);
		}
		
		// Set on success and failure alike, so callers check IsSuccess after IsReadFile becomes
		// true.
		m_FileRead = true;
		
		yield break;		
	}
	
	public void FileRead(string url){
		StartCoroutine(_FileRead(url));
	}
	
	public bool IsReadFile(){
		return m_FileRead;
	}
	
	/// <summary>
	/// Each accessor returns null, or does nothing, only when no FileRead has been started.
	/// Otherwise it reads whatever the last download holds.
	/// </summary>
	public string GetReadFileText(){
		if(m_WwwFileRead != null){
			return m_WwwFileRead.text;
		}else{
			return null;
		}
	}
	
	public Texture GetReadFileTexture(){
		if(m_WwwFileRead != null){
			
			return m_WwwFileRead.texture;
		}
		return null;
	}
	
	/// <summary>
	/// Decodes the downloaded image bytes into a texture the caller supplies, instead of creating a
	/// new one.
	/// </summary>
	public void GetReadFileTexture(Texture2D tex){
		if(m_WwwFileRead != null){
			
			m_WwwFileRead.LoadImageIntoTexture(tex);
		}
	}
	
	public byte[] GetReadFileByte(){
		if(m_WwwFileRead != null){
			
			return m_WwwFileRead.bytes;
		}
		return null;
	}

	/// <summary>
	/// Maps the device language to a server code: Japanese gives "JP" and English gives "US". Any
	/// other language returns null.
	/// </summary>
	public string GetLanguage(){
		
		string language = null;
		
		switch(Application.systemLanguage){
		
		case SystemLanguage.Japanese:	language = "JP";	break;
		case SystemLanguage.English:	language = "US";	break;
		default:	break;
		}

		return language;
	}
	
	/// <summary>
	/// Android and any unlisted platform report "googleplay"; only iPhone reports "apple".
	/// </summary>
	public string GetPlatform(){

		string platform = null;
		
		switch(Application.platform){
			
		case RuntimePlatform.Android:	platform = "googleplay";	break;
			
		case RuntimePlatform.IPhonePlayer:	platform = "apple";	break;
			
		default: platform = "googleplay";	break;
		}

		return platform;
	}
	
	public string GetBundleVersion(){

		return ConfigManager.GetBundleVersion();
	}
	
	/// <summary>
	/// Returns text ready to insert into JSON. An empty or missing id becomes the bare literal
	/// null; otherwise it is wrapped in quotes, so abc becomes "abc".
	/// </summary>
	public string GetUserId(){
		
		string user_id = PlayerData.GetInstance().GetUser(1);
		
		if(user_id == null || user_id == string.Empty){
			user_id = "null";
		}else{
			user_id = "\"" + user_id + "\"";
		}
		
		return user_id;
	}
	
	public string GetUserName(){
		
		string user_name = PlayerData.GetInstance().GetUser(2);
		
		// Only an empty name is replaced. Range(0,1000) on ints excludes 1000, giving USER_0 to
		// USER_999. A null name is returned unchanged.
		if(user_name == string.Empty){
			user_name = "USER_" + UnityEngine.Random.Range(0,1000);
		}		
		
		return user_name;
	}

	
	public bool IsQuitOnError(){
		
		return false;
	}
	
	/// <summary>
	/// Application.Quit has no effect when running inside the Unity editor.
	/// </summary>
	public void ExcuteOnError(){
	 	
	 	Application.Quit();
	}
	
	
	#endregion
	

}
