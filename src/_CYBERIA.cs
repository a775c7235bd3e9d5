/*
 * A scene singleton that gathers the player objects once in Awake and offers static helpers for
 * pickup attraction, light and gauge colouring, the long-tap effect, boss shots and GUI raycasts.
 * Update rebuilds the list of active players each frame, and ExpItem_drainAdjust reads that list,
 * so it needs Start to have created it first. All helpers except the raycast and circle ones check
 * the instance first and return a neutral result when there is none.
 */
using UnityEngine;
using System.Collections.Generic;


public class _CYBERIA : MonoBehaviour {

	public const bool IS_DEBUG = false;			// Debug mode
	public const int DEBUG_STAGE = -1;			// debug stage level ( if 0, then use original number )
	/// <summary>
	/// Compared as a square (25) against squared distances in ExpItem_drainAdjust, and drawn as the
	/// yellow debug circle in Update.
	/// </summary>
	private const float VACCUM_RADIUS = 5.00f;			// stay under equal this
	public const float LONG_TAP_TIME = 0.8f;
	private const int TUTORIAL_STAGE_MAX = 3;

	/// <summary>
	/// Used both for the boss's screen bounds and to project the long-tap anchor to screen space.
	/// </summary>
	public Camera			bossCamera;
	public GameObject		auraObj;
	public GameObject		longTapEfcObj;
	public Sprite[]			tutoMesSpr;
	public float			tutorialMesBlinkTime;
	public GameObject[]		addEfcObj;
	/// <summary>
	/// Indexed by whole shield level minus one; the last entry is also the pulse base and the
	/// fallback for levels past the array.
	/// </summary>
	public Color[]			warningColor;
	/// <summary>
	/// warningGaugeColor gives the pulse target and warningGaugeColor2 the pulse base in
	/// NGUI_GaugeColCtrl, both indexed by gauge count minus one.
	/// </summary>
	public Color[]			warningGaugeColor;
	public Color[]			warningGaugeColor2;

	private List<GameObject>		mValidPlList;		// valid player obj
	private GameObject[]			mPlObjArr;			// all player obj
	private Light					mPlLight;
	/// <summary>
	/// Slash rate from the previous Slash_pl3AuraCtrl call, kept to detect a drop through 0.05.
	/// </summary>
	private float mSlashGaugeOld;
	/// <summary>
	/// First child of the cursor given to PlayerBlade_setCursorObj; its TextMesh shows the slash
	/// value.
	/// </summary>
	private GameObject				mGaugeTxtObj;

	public Camera mGUICamera;


	//singleton
	private static _CYBERIA mInstance = null;
	public static _CYBERIA instance {
		get {
			return mInstance;
		}
	}
	
	/// <summary>
	/// The first instance wins and runs init; any later copy destroys its whole game object, so
	/// only one set of player references exists.
	/// </summary>
	void Awake() {
		if( mInstance == null ) {
			mInstance = this;
			init();
		}
		else {
			Destroy( gameObject );
		}
	}


	void Start () {
		mValidPlList = new List<GameObject>();
	}


	void Update () {
		//tutorial mes
		tutorialMesUpdate();

		// Rebuilt from scratch each frame so that destroyed or deactivated players drop out before
		// ExpItem_drainAdjust runs.
		mValidPlList.Clear();
		for( int i = 0; i < mPlObjArr.Length; i++ ) {
			GameObject			iPlObj = mPlObjArr[i];
			if( iPlObj != null && iPlObj.activeInHierarchy ) {
				mValidPlList.Add( iPlObj );
				DrawCircle( iPlObj.transform.position , Camera.main.transform.rotation ,
					VACCUM_RADIUS , Color.yellow );
			}
		}
		
	}
 
	/// <summary>
	/// Splits the Player-tagged objects: those on the Player layer with a Collider form the player
	/// array, and the first other one with a Light becomes mPlLight. The array is set only here, so
	/// players spawned later are not seen.
	/// </summary>
	private void init () {
		//player light
		mPlLight = null;
		GameObject[]		plObjs	= GameObject.FindGameObjectsWithTag( "Player" );
		List<GameObject>	list	= new List<GameObject>();
		foreach( GameObject iPlObj in plObjs ) {
			Collider		plCol	= iPlObj.GetComponent<Collider>();
			if( iPlObj.layer == LayerMask.NameToLayer( "Player" ) && plCol != null ) {
				list.Add( iPlObj );
			}
			else if( mPlLight == null ) {
				Light lightCom = iPlObj.GetComponent<Light>();
				if( lightCom != null ) {
					mPlLight = lightCom;
				}
			}
		}
		mPlObjArr = list.ToArray();
	}


	
	//# float value calculate #
	public static Vector3 ExpItem_drainAdjust (Vector3 _pos , ref float _grav) {
		if( instance == null ) {
			return _pos;
		}

		// Picks the nearest active player inside VACCUM_RADIUS by comparing squared distances;
		// minTime starts at MaxValue so the first player in range always wins.
		float		minTime		= float.MaxValue;
		GameObject	plTarget	= null;
		List<GameObject>	plList	= instance.mValidPlList;
		for( int i = 0; i < plList.Count; i++ ) {
			float	sqrTime	= (plList[i].transform.position - _pos).sqrMagnitude;
			if( sqrTime < VACCUM_RADIUS*VACCUM_RADIUS ) {	//Distance between coins and the player is less than certain distance
				if( minTime > sqrTime ){
					minTime		= sqrTime;
					plTarget	= plList[i];
				}
			}
		}
		
		Vector3		movePos		= Vector3.back;
		if( plTarget != null ) {
			// _grav is ref, so its decay carries over between calls: 1.0 becomes 0.95, then
			// 0.9025, and it stops shrinking once at or below 0.5. The point then steps _grav
			// toward the player and _grav along z; with no target it comes back unchanged.
			if( _grav > 0.5f ) {
				_grav	= _grav * 0.95f;
			}

			movePos	= ( plTarget.transform.position - _pos ).normalized;
			_pos   += movePos * _grav;
			_pos.z += _grav;
			Debug.DrawLine( plTarget.transform.position , _pos , Color.red );
		}
		
		return _pos;
	}

	//BUTTON C adjust
	public static void _ButtonCAdjust (GameObject _buttonCObj){
		if( instance == null ) {
			return ;
		}

		BoxCollider		buttonCCol	= _buttonCObj.GetComponent<BoxCollider>();
		// Scales x and y by 50 and keeps depth; repeated calls compound, so size 1 becomes 50,
		// then 2500.
		buttonCCol.size	= Vector3.Scale( buttonCCol.size , new Vector3( 50.0f , 50.0f , 1.0f ) );
	}


	//Life UI gauge Ctrl
	public static void _UpdateGaugeInfo (int _lifeRaw)
	{
		if( instance == null ) {
			return ;
		}

		// The raw life is passed as a whole level, not a fraction; Shield_plLightColCtrl floors it
		// to pick a colour.
		float			lifeRate	= (float)_lifeRaw;
		Shield_plLightColCtrl( lifeRate );
	}

	//Slash UI gauge Ctrl
	public static void _UpdateSlashInfo (int _slashRaw){
		if( instance == null ) {
			return ;
		}

		// The aura uses raw over 100 and the text raw over 20 with two decimals, so raw 50 gives
		// rate 0.5 and text 2.50.
		float			slashRate	= (float)_slashRaw/100.0f;
		Slash_pl3AuraCtrl( instance.auraObj , slashRate );

		if( instance.mGaugeTxtObj != null ) {
			TextMesh		txtMes		= instance.mGaugeTxtObj.GetComponent<TextMesh>();
			txtMes.text	= ((float)_slashRaw/20.0f).ToString("F2");
		}
	}




	public static void Slash_pl3AuraCtrl (GameObject _auraObj , float _slashRate){
		if( instance == null ) {
			return ;
		}

		ParticleSystem		slashAuraPs	= _auraObj.GetComponent<ParticleSystem>();
		if( slashAuraPs != null ) {
			// Emission rises linearly and keeps a floor of 1 at rate 0; rate 0.5 gives (0.5 + 0.1)
			// * 10 = 6.
			slashAuraPs.emissionRate	= (_slashRate + 0.1f) *10.0f;
		}
		
		//spin efc add
		if( instance.mSlashGaugeOld > 0.05f && _slashRate <= 0.05f ) {	//border line
			// Fires only on the call where the rate falls from above 0.05 to 0.05 or below, so one
			// burst per drop; it needs at least four entries in addEfcObj.
			GameObject		addSplshObj	= (GameObject)Instantiate( instance.addEfcObj[3] );
			addSplshObj.transform.position	= _auraObj.transform.position;
		}
		instance.mSlashGaugeOld = _slashRate;
	}


	public static void Shield_plLightColCtrl (float _shieldRate){
		if( instance == null ) {
			return ;
		}

		Color		bgColor 	= Color.gray;
		Color		getColor	= Color.gray;
		// With an empty array both base and target stay gray.
		if( instance.warningColor.Length > 0 ) {
			bgColor 	= instance.warningColor[instance.warningColor.Length-1];
			getColor	= instance.warningColor[instance.warningColor.Length-1];
		}
		// Swings between 0 and 1 at 8 radians a second, about 1.27 pulses a second.
		float		vColorMagni	= ( Mathf.Sin( Time.time * 8.0f ) + 1.0f )*0.5f;
		// Level 3.7 floors to 3 and picks index 2; levels below 2 all map to index 0, and levels
		// past the array keep the last colour.
		int			colorIndex	= Mathf.Max( Mathf.FloorToInt(_shieldRate)-1 , 0 );
		if( colorIndex < instance.warningColor.Length ) {
			getColor	= instance.warningColor[colorIndex];
		}
		instance.mPlLight.color	= Color.Lerp( bgColor , getColor , vColorMagni );
	}


	public static void NGUI_GaugeColCtrl (UISprite _uispr , int _numGauge ){	//index 0 -> 3( 4 gauge )

		if( instance == null ) {
			return ;
		}

		Color		bgColor 	= Color.white;
		Color		getColor	= Color.white;
		if( instance.warningGaugeColor.Length > 0 ) {
			getColor	= instance.warningGaugeColor[instance.warningGaugeColor.Length-1];
		}
		if( instance.warningGaugeColor2.Length > 0 ) {
			bgColor 	= instance.warningGaugeColor2[instance.warningGaugeColor2.Length-1];
		}
		float		vColorMagni	= ( Mathf.Sin( Time.time * 8.0f ) + 1.0f )*0.5f;
		// Counts 0 and 1 both select index 0 and count 4 selects index 3; counts past either array
		// keep that array's last colour.
		_numGauge = Mathf.Max( _numGauge-1 , 0 );

		if( _numGauge < instance.warningGaugeColor.Length ) {
			getColor	= instance.warningGaugeColor[_numGauge];
		}
		if( _numGauge < instance.warningGaugeColor2.Length ) {
			bgColor 	= instance.warningGaugeColor2[_numGauge];
		}
		_uispr.color	= Color.Lerp( bgColor , getColor , vColorMagni );



	}
	
	
	//# BossMessanger message #
	//balcan efc maintain
	public static GameObject BossMsnsger_addBalcanEffect (GameObject _shotObj , int _id=0) {
		if( instance == null ) {
			return _shotObj;
		}

		if( instance.addEfcObj.Length > 0 ) {
			// _id indexes addEfcObj directly; only emptiness is checked, so the caller must pass
			// an id in range.
			GameObject		balcanEfc	= (GameObject)GameObject.Instantiate( instance.addEfcObj[_id] );
			// The prefab's own spawn position is reused as the local offset under the shot, so the
			// effect keeps its authored placement relative to it.
			Vector3			bkupPos		= balcanEfc.transform.position;
			balcanEfc.transform.parent	= _shotObj.transform;
			balcanEfc.transform.localPosition	= bkupPos;
			balcanEfc.transform.localRotation	= Quaternion.identity;
		}
		return _shotObj;
	}
	
	//boss move region check
	public static bool BossMsnsger_bossShotCheck (GameObject _bossObj){
		Vector3		bossPos	= _bossObj.transform.position;

		if( instance == null ) {
			return true;
		}

		if( instance.bossCamera != null ) {
			Vector3		viewPos	= instance.bossCamera.WorldToViewportPoint( bossPos );
			// Shooting is allowed only while the boss's viewport x lies in the middle 70% (0.15 to
			// 0.85); with no instance or camera it is always allowed.
			if( viewPos.x < 0.15f || viewPos.x > 0.85f ) {
				return false;
			}
		}
		return true;
	}
	


	/// <summary>
	/// Every path returns the same fire transforms it was given.
	/// </summary>
	public static Transform[] BossMsnsger_fireTrAdjust (
		GameObject _bossObj , Transform[] _fireTr , WEAPON_TYPE _weaponType ) {

		Vector3		posOld	= _fireTr[0].position;

		if( instance == null ) {
			return _fireTr;
		}
		
		if( _weaponType == WEAPON_TYPE.CANNON1 || _weaponType == WEAPON_TYPE.CANNON3 ) {

			for( int i = 0; i < _fireTr.Length; ++i ) {
			}

		}
		return _fireTr;
	}

	//# PlayerBalde message #
	public static void PlayerBlade_setCursorObj (GameObject _cursorObj) {
		if( instance == null ) {
			return ;
		}

		// A null or childless cursor clears the text object, so _UpdateSlashInfo skips the text.
		if( _cursorObj != null && _cursorObj.transform.childCount > 0 ) {
			instance.mGaugeTxtObj				= _cursorObj.transform.GetChild(0).gameObject;
		}
		else {
			instance.mGaugeTxtObj	= null;
		}
	}


	//# MyInput #
	public static void MyInput_setLongTapEfc (float _rate) {
		if( instance == null ) {
			return ;
		}

		if( instance.longTapEfcObj != null ) {
			GameObject		activeTarget	= null;
			// Anchors to the first active player with a Rigidbody; with none, the effect is left
			// as it is.
			for( int i = 0; i < instance.mPlObjArr.Length; ++i ) {
				GameObject	plObj	= instance.mPlObjArr[i];
				if( plObj != null && plObj.GetComponent<Rigidbody>() != null && plObj.activeInHierarchy ) {
					activeTarget	= plObj;
					break;
				}
			}
			if(activeTarget == null ) {
				return ;
			}
			
			// The anchor sits 4 units above and 1 ahead of the player, goes to screen space
			// through bossCamera, then into the GUI plane at z 0 through mGUICamera.
			Vector3			targetPos		= activeTarget.transform.position + (Vector3.up*4.0f) + Vector3.forward;
			Vector2			targetScreenPos	= instance.bossCamera.WorldToScreenPoint( targetPos );
			Vector3				setPos	= instance.mGUICamera.ScreenToWorldPoint( targetScreenPos );
			setPos.z	= 0.0f;
			
			Color			pwColor	= Color.Lerp( Color.gray , Color.white , 
			                                     Mathf.Cos( Time.time*5.0f )*0.5f+0.5f );
			// Below full charge the tint is gray, at 1 or more it flickers gray to white; alpha is
			// rate minus 0.7, hidden up to 0.7 and 0.3 at full charge.
			Color			tgtColor	= ( _rate < 1.0f )? Color.gray : pwColor;
			tgtColor.a	= Mathf.Max( 0.0f , _rate-0.7f );
			
			instance.longTapEfcObj.transform.position	= setPos;
			instance.longTapEfcObj.transform.Rotate( Vector3.forward*_rate*Time.deltaTime*40.0f );
			// Shrinks as the charge rises, from 1.68 at rate 0 to 0.28 at rate 1, while the spin
			// speed grows with the rate.
			instance.longTapEfcObj.transform.localScale	= Vector3.one*(1.2f-_rate)*1.4f;
			instance.longTapEfcObj.GetComponent<Renderer>().material.SetColor( "_TintColor" , tgtColor );
			
			Transform	efcTr	= instance.longTapEfcObj.transform.GetChild( 0 );
			if( efcTr != null ) {
				ParticleSystem	efcPs	= efcTr.gameObject.GetComponent<ParticleSystem>();
				if( efcPs != null  ) {
					// Particles run only above 0.9; the isPlaying checks keep a running system
					// from being restarted every frame.
					if( _rate > 0.9f ) {
						if( efcPs.isPlaying == false ){
							efcPs.Play();
						}
					}
					else {
						if( efcPs.isPlaying == true ){
							efcPs.Stop();
						}
					}
				}
			}
		}

	}

	//# NGUI interface #
	public static void Ngui_interface_setGUICamerea (Camera _cam) {
		if( instance == null ) {
			return ;
		}

		instance.mGUICamera	= _cam;
	}

	public static void Ngui_interface_setActiveLongTapEfc (bool _flag) {
		if( instance == null ) {
			return ;
		}

		if( instance.longTapEfcObj != null ) {
			instance.longTapEfcObj.GetComponent<Renderer>().enabled = _flag;
		}
		
		// Switching off also resets the effect with rate 0, clearing its alpha and stopping its
		// particles, provided an active player exists.
		if ( _flag == false ) {
			MyInput_setLongTapEfc( 0.0f );
		}
	}

	public static void Ngui_interface_setTutorialMes (bool _flag) {
		if( instance == null ) {
			return ;
		}
	}
	
	//PUBLIC FUNCTION
	public static float MyInput_getLongTapTime (){
		if( instance == null ) {
			return 0.0f;
		}

		return MyInput.GetLongTapTime(0);
	}


	//ray hit object name
	public static string GUIRayHitObjName (string _camName , Vector3 _sPos){
		string			rhitName	= string.Empty; 				
		GameObject		camObj		= GameObject.Find( _camName );
		if( camObj != null ) {
			Camera			camCom		= camObj.GetComponent<Camera>();
			if( camCom != null ) {
				Ray				ckRay		= camCom.ScreenPointToRay( _sPos );
				
				// The & 0x1f keeps each shift count within 0 to 31, so an undefined layer (-1)
				// maps to bit 31.
				int				maxHit		= 1 << LayerMask.NameToLayer("GUI");
				maxHit				|= 1 << ( LayerMask.NameToLayer("SCROLL_GUI") & 0x1f );
				maxHit				|= 1 << ( LayerMask.NameToLayer("UI") & 0x1f );		//NGUI
				
				RaycastHit		guiHit;
				// Only the first hit within 10 units counts; with no camera or no hit the name
				// stays empty.
				bool			isCk		= Physics.Raycast( ckRay , out guiHit , 10.0f , maxHit );
				if( isCk == true ){
					rhitName					= guiHit.collider.gameObject.name;
				}
			}
		}
		return rhitName;
	}

	//private FUNCTION
	private void tutorialMesUpdate () {
	}


	//line draw
	public static void DrawCircle (Vector3 _pos , Quaternion _rot , float _rad , Color _col , int _div = 16) {
		Vector3		nowPt	= _pos;
		Vector3		rotPt;
		// Rotates a point _rad along world forward about the axis _rot * forward in 360/_div steps
		// (22.5 degrees for 16), and each of the _div + 1 points after the first draws a segment
		// back to the previous one, so the last point closes the loop.
		float		intAngle	= 360.0f / (float)_div;
		for( int i = 0; i <= _div; ++i ) {
			Quaternion		qt		= Quaternion.AngleAxis( intAngle*i , _rot*Vector3.forward );
			rotPt	= _pos + qt * (Vector3.forward*_rad);

			if( i > 0 ) {
				Debug.DrawLine( nowPt , rotPt , _col );
			}
			nowPt	= rotPt;
		}
	}
}
