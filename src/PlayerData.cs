using UnityEngine;

/// <summary>
/// The save data: numbered int slots, user strings, per-stage records and the weapon boxes.
/// One instance for the whole game (GetInstance). Init sets the new-game values, Load reads the
/// last Save back from PlayerPrefs, so a save survives a new run. A Set takes effect on the next
/// Save.
/// </summary>
public class PlayerData
{
	//----------------------------
	// Int slots used by number (Get/Set):
	//  2 high score, 3/4 recorded/total exp, 5+lv best total score, 10+lv play minutes,
	//  15+lv play count, 20+lv enemies destroyed, 25+lv stage record (lv = stage/200, 0..4),
	//  30+w sub-weapon w item count, 42 options (CONFIG_*), 43/44 selected weapon and level,
	//  46 energy 0..5, 47 ads removed, 48 continue item, 49 blade level, 50 extra shields,
	//  52 rank, 53 next stage, 54+rank progress per rank, 112/113/114 raid boss valid/type/life.
	//----------------------------
	private const int SLOT_MAX		= 120;
	private const int USER_MAX		= 8;		// 1 user id, 2 name, 3 Facebook data, 4 energy time, 5 Twitter time, 6 result code, 7 LINE time
	private const int STAGE_MAX		= 1000;		// stage id = rank * 200 + stage
	private const int WEAPON_BOX_MAX	= 40;
	private const int DROPBOX_MAX	= 12;
	public const int ENERGY_MAX		= 5;
	/// <summary>
	/// Unset best time: above 5999 (99:59), which the stage select shows as no record.
	/// </summary>
	private const int BEST_TIME_NONE	= 9999;

	// Option bits of slot 42: volume 0..10 in the low four bits (ngui_game_config keeps
	// "(option & 0xFFF0) + vol"), the switches above them.
	public const int CONFIG_SOUND_LEVEL			= 0x000F;
	public const int CONFIG_PAD_POSITION_MASK	= 0x0010;
	public const int CONFIG_VIBRATION_MASK		= 0x0020;
	public const int CONFIG_POPUP_MASK			= 0x0040;

	// Shop items (slot numbers).
	public const int AD_DELETE			= 47;
	public const int ITEM_INFINITE		= 48;
	public const int WEAPON_04UNLOCK	= 49;
	public const int ITEM_RECOVERY		= 50;
	public const int RANDOM_00UNLOCK	= 51;	// a free slot
	/// <summary>
	/// Bits of the sound room tracks (0..9) opened by Set_BgmOpen; a free slot.
	/// </summary>
	private const int BGM_OPEN			= 60;

	/// <summary>
	/// Slot numbers by name, and the weapon parameters of GetWeaponParam (DAMAGE..ROLL, which
	/// are also the skill positions 0..5 of weapon_getTable's entries 2..9).
	/// </summary>
	public class PARAM {
		public const int DAMAGE				= 0;
		public const int CRITICAL			= 1;
		public const int SPEED				= 2;
		public const int INTERVAL			= 3;
		public const int RANGE				= 4;
		public const int ROLL				= 5;

		public const int SELECT_WEAPON_0	= 43;
		public const int SELECT_WEAPON_1	= 44;
		public const int ENERGY				= 46;
		public const int PLAYER_LIFE_NUM	= 46;	// the energy: no energy, no start
		public const int GAME_RANK			= 52;
		public const int LAST_SELECT_STAGE	= 53;
		public const int STAGE_1			= 54;
		public const int STAGE_2			= 55;
		public const int STAGE_3			= 56;
		public const int STAGE_4			= 57;
		public const int STAGE_5			= 58;

		public const int RESULT_CODE		= 6;	// a user string slot (GetUser)
	}

	public class TYPE {
		public const int SELECT_WEAPON		= 43;
		public const int SKIL_06			= 49;	// blade level: slash damage + 600 each
		public const int LIFE_UP			= 50;	// extra shields
	}

	public enum WEAPON_TYPE {
		STRONG_VULCAN	= 1,	// weapon type 1: the gun's SUB_Vulcan (PlayerController's table)
	}

	public class Key {
		public const int GALAXY_ID			= 52;	// the rank (galaxy) chosen in the stage select
	}

	public class GET_FLAG {
		public const int GAMECOUNT			= 46;	// the energy
	}

	public class PlayerDataKind {
		public const int Now_Stage_NO		= 53;	// the stage chosen in the stage select
		public const int Played_Level		= 52;	// its rank
	}

	public enum eGachaLevel {
		NOBI,
		YABAI,
		MAD,
		SCKSCK,
		MAX
	}

	//----------------------------
	// statics
	//----------------------------
	public static bool		flg_LanguageJapanese	= false;
	/// <summary>
	/// Sound room / random BGM track 0..9, -1 = stop.
	/// </summary>
	public static int		bgm_no					= 0;
	/// <summary>
	/// Open flag of each gacha level, from the server's INIT/RESUME replies.
	/// </summary>
	public static int[]		GachaOpen				= new int[] { 1, 1, 1, 1 };
	/// <summary>
	/// Tint of a weapon by level 0..3. No file states the colours: plain white, green, blue, gold.
	/// </summary>
	public static Color[]	WEAPON_COLOR_TABLE		= new Color[] {
		new Color( 1.0f, 1.0f, 1.0f, 1.0f ),
		new Color( 0.4f, 1.0f, 0.4f, 1.0f ),
		new Color( 0.4f, 0.6f, 1.0f, 1.0f ),
		new Color( 1.0f, 0.8f, 0.2f, 1.0f ),
	};

	private static PlayerData instance = null;

	private const string SAVE_KEY = "PlayerData.";

	//----------------------------
	// data
	//----------------------------
	private int[]		slot;
	private string[]	user;
	private int[]		stage_time;
	private int[]		stage_score;
	private int[]		stage_archivement;
	private int[]		weapon_box;
	private int[]		weapon_dropbox;
	private int			equip_box;

	public int player_Equip_SubWeapon_Type;
	public int player_Equip_SubWeapon_Level;

	public static PlayerData GetInstance()
	{
		if( instance == null ){
			instance = new PlayerData();
		}
		return instance;
	}

	private PlayerData()
	{
		Init();
	}

	/// <summary>
	/// New-game values: full energy, options at volume 5 with vibration and pop-ups on, no raid
	/// boss (type -1), no best times, one weapon (content 0) in box 0 and equipped.
	/// </summary>
	public void Init()
	{
		flg_LanguageJapanese = ( Application.systemLanguage == SystemLanguage.Japanese );

		slot				= new int[ SLOT_MAX ];
		user				= new string[ USER_MAX ];
		stage_time			= new int[ STAGE_MAX ];
		stage_score			= new int[ STAGE_MAX ];
		stage_archivement	= new int[ STAGE_MAX ];
		weapon_box			= new int[ WEAPON_BOX_MAX ];
		weapon_dropbox		= new int[ DROPBOX_MAX ];

		slot[ 42 ]	= 5 | CONFIG_VIBRATION_MASK | CONFIG_POPUP_MASK;
		slot[ PARAM.ENERGY ]	= ENERGY_MAX;
		slot[ 113 ]	= -1;
		for( int i = 0; i < STAGE_MAX; i++ ){
			stage_time[ i ] = BEST_TIME_NONE;
		}
		for( int i = 0; i < WEAPON_BOX_MAX; i++ ){
			weapon_box[ i ] = -1;
		}
		weapon_box[ 0 ] = 0;
		equip_box = 0;
		weapon_dropbox_Contents_Init();
	}

	//----------------------------
	// save / load
	//----------------------------
	public void Save()
	{
		PlayerPrefs.SetString( SAVE_KEY + "slot",			Join( slot ) );
		PlayerPrefs.SetString( SAVE_KEY + "stage_time",		Join( stage_time ) );
		PlayerPrefs.SetString( SAVE_KEY + "stage_score",	Join( stage_score ) );
		PlayerPrefs.SetString( SAVE_KEY + "stage_arch",		Join( stage_archivement ) );
		PlayerPrefs.SetString( SAVE_KEY + "weapon_box",		Join( weapon_box ) );
		PlayerPrefs.SetString( SAVE_KEY + "dropbox",		Join( weapon_dropbox ) );
		PlayerPrefs.SetInt( SAVE_KEY + "equip", equip_box );
		// Bit i tells that user string i is set, so an unset one reads back null.
		int mask = 0;
		for( int i = 0; i < USER_MAX; i++ ){
			if( user[ i ] != null ){
				mask |= 1 << i;
				PlayerPrefs.SetString( SAVE_KEY + "user" + i, user[ i ] );
			}
		}
		PlayerPrefs.SetInt( SAVE_KEY + "user", mask );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads the last Save; without one the current values stay.
	/// </summary>
	public void Load()
	{
		if( !PlayerPrefs.HasKey( SAVE_KEY + "slot" ) ){
			return;
		}
		Split( PlayerPrefs.GetString( SAVE_KEY + "slot" ),			slot );
		Split( PlayerPrefs.GetString( SAVE_KEY + "stage_time" ),	stage_time );
		Split( PlayerPrefs.GetString( SAVE_KEY + "stage_score" ),	stage_score );
		Split( PlayerPrefs.GetString( SAVE_KEY + "stage_arch" ),	stage_archivement );
		Split( PlayerPrefs.GetString( SAVE_KEY + "weapon_box" ),	weapon_box );
		Split( PlayerPrefs.GetString( SAVE_KEY + "dropbox" ),		weapon_dropbox );
		equip_box = PlayerPrefs.GetInt( SAVE_KEY + "equip" );
		int mask = PlayerPrefs.GetInt( SAVE_KEY + "user" );
		for( int i = 0; i < USER_MAX; i++ ){
			user[ i ] = ( ( mask & ( 1 << i ) ) != 0 ) ? PlayerPrefs.GetString( SAVE_KEY + "user" + i ) : null;
		}
	}

	private static string Join( int[] values )
	{
		return string.Join( ",", values );
	}

	private static void Split( string text, int[] values )
	{
		string[] parts = text.Split( ',' );
		for( int i = 0; i < parts.Length && i < values.Length; i++ ){
			values[ i ] = int.Parse( parts[ i ] );
		}
	}

	//----------------------------
	// int slots / user strings
	//----------------------------
	public int Get( int index )
	{
		return slot[ index ];
	}

	public void Set( int index, int value )
	{
		slot[ index ] = value;
	}

	public string GetUser( int index )
	{
		return user[ index ];
	}

	public void SetUser( int index, string value )
	{
		user[ index ] = value;
	}

	public void SetUserName( string name )
	{
		SetUser( 2, name );
	}

	//----------------------------
	// stage records
	//----------------------------
	public int StageData_GetBestTime( int stage )
	{
		return stage_time[ stage ];
	}

	/// <summary>
	/// Keeps the shorter time; true when this time became the best.
	/// </summary>
	public bool StageData_SetTime( int stage, int seconds )
	{
		if( seconds < stage_time[ stage ] ){
			stage_time[ stage ] = seconds;
			return true;
		}
		return false;
	}

	public int StageData_GetBestScore( int stage )
	{
		return stage_score[ stage ];
	}

	public void StageData_SetBestScore( int stage, int score )
	{
		if( score > stage_score[ stage ] ){
			stage_score[ stage ] = score;
		}
	}

	public int StageData_GetArchivement( int stage )
	{
		return stage_archivement[ stage ];
	}

	public void StageData_SetArchivement( int stage, int value )
	{
		stage_archivement[ stage ] = value;
	}

	//----------------------------
	// weapons: content = type * 20 + level * 5 + variant (type 0..17, level 0..3, variant 0..4),
	// -1 = empty
	//----------------------------
	public int getPlayerEquipWeapon()
	{
		return equip_box;
	}

	public void setPlayerEquipWeapon( int box )
	{
		equip_box = box;
	}

	public int weapon_box_Contents_Get( int box )
	{
		return weapon_box[ box ];
	}

	public void weapon_box_Contents_Set( int box, int content )
	{
		weapon_box[ box ] = content;
	}

	/// <summary>
	/// Puts content in box; the caller has read the old one and moves it itself.
	/// </summary>
	public void weapon_box_Contents_Swap( int box, int content )
	{
		weapon_box[ box ] = content;
	}

	public int weapon_dropbox_Contents_Get( int index )
	{
		return weapon_dropbox[ index ];
	}

	public void weapon_dropbox_Contents_Init()
	{
		for( int i = 0; i < DROPBOX_MAX; i++ ){
			weapon_dropbox[ i ] = -1;
		}
	}

	/// <summary>
	/// Puts content in the first empty drop box; with all full it is not kept.
	/// </summary>
	public void weapon_dropbox_Contents_Set( int content )
	{
		for( int i = 0; i < DROPBOX_MAX; i++ ){
			if( weapon_dropbox[ i ] == -1 ){
				weapon_dropbox[ i ] = content;
				return;
			}
		}
	}

	/// <summary>
	/// A power-up picked up: type and level, with a random variant.
	/// </summary>
	public void weapon_dropbox_Contents_Set( int type, int level )
	{
		weapon_dropbox_Contents_Set( type * 20 + level * 5 + Random.Range( 0, 5 ) );
	}

	public void weapon_dropbox_Contents_Swap( int index, int content )
	{
		weapon_dropbox[ index ] = content;
	}

	public int weapon_getType( int content )
	{
		return content / 20;
	}

	public int weapon_getLevel( int content )
	{
		return ( content % 20 ) / 5;
	}

	public int[] weapon_getTable( int content )
	{
		return GetWeaponTable( content );
	}

	/// <summary>
	/// [0] type, [1] level, [2..9] the points of the eight skills (0 = none). A weapon of level n
	/// has n skills (at most 3), of n points each; its variant picks which ones: skills variant,
	/// variant+2, variant+4 among PARAM.DAMAGE..ROLL. No file states a table: these are plain
	/// values.
	/// </summary>
	private static int[] GetWeaponTable( int content )
	{
		int[] table = new int[ 10 ];
		int level = ( content % 20 ) / 5;
		table[ 0 ] = content / 20;
		table[ 1 ] = level;
		for( int i = 0; i < level; i++ ){
			table[ 2 + ( content % 5 + i * 2 ) % 6 ] = level;
		}
		return table;
	}

	/// <summary>
	/// A weapon's parameter for the shots: DAMAGE 10 + 5 per level + 5 per point, CRITICAL
	/// (the random bonus to damage) 5 per point, SPEED, INTERVAL, RANGE and ROLL the points
	/// themselves. An empty box (-1) has none. Plain values, as no file states them.
	/// </summary>
	public static float GetWeaponParam( int content, int param )
	{
		if( content < 0 ){
			return 0;
		}
		int[] table = GetWeaponTable( content );
		int point = table[ 2 + param ];
		switch( param ){
		case PARAM.DAMAGE:		return 10 + table[ 1 ] * 5 + point * 5;
		case PARAM.CRITICAL:	return point * 5;
		default:				return point;
		}
	}

	/// <summary>
	/// Level of a dropped power-up: 0 at 50%, 1 at 30%, 2 at 15%, 3 at 5% (plain odds, no file
	/// states them).
	/// </summary>
	public static int SelectPowerupItemLevel()
	{
		int r = Random.Range( 0, 100 );
		if( r < 50 ) return 0;
		if( r < 80 ) return 1;
		if( r < 95 ) return 2;
		return 3;
	}

	//----------------------------
	// other
	//----------------------------
	/// <summary>
	/// Y offset of the title bars at the top; the screen layout has none.
	/// </summary>
	public static float getTitle_OffsetHeight_Top()
	{
		return 0.0f;
	}

	/// <summary>
	/// Distance of the bottom bars from the centre (the stage select's "-400.0").
	/// </summary>
	public static float getTitle_OffsetHeight_Bottom()
	{
		return 400.0f;
	}

	/// <summary>
	/// Copies the raid boss of the INIT reply into slots 112-114 (valid, type, life). The life is
	/// reset only for a new boss, so damage done to the current one carries over.
	/// </summary>
	public static void setRaidBoss_Param()
	{
		PlayerData data = GetInstance();
		int type = MonoSingleton<WwwInitData>.instance.Get_RaidBossType();
		if( data.Get( 112 ) == 0 || data.Get( 113 ) != type ){
			data.Set( 113, type );
			data.Set( 114, MonoSingleton<WwwInitData>.instance.Get_RaidBossHp() );
		}
		data.Set( 112, ( type == -1 ) ? 0 : 1 );
	}

	/// <summary>
	/// Whether the Facebook app is installed. Only a device has apps to ask about; this build
	/// runs on none, so there is none.
	/// </summary>
	public static bool check_FaceBookApp()
	{
		return false;
	}

	public bool Check_BgmOpen( int track )
	{
		return ( slot[ BGM_OPEN ] & ( 1 << track ) ) != 0;
	}

	/// <summary>
	/// Opens the track played in the game just ended (bgm_no) in the sound room.
	/// </summary>
	public void Set_BgmOpen()
	{
		if( bgm_no >= 0 ){
			slot[ BGM_OPEN ] |= 1 << bgm_no;
		}
	}
}
