/*
 * Plays every sound in the game through static state shared by one persistent component. Init
 * builds a GameObject carrying this component and a looping AudioSource, and allocates the clip
 * and lock-timer arrays, both sized and indexed by SOUND_LIST. Load then fills the clip array from
 * the sound asset bundle using sound_list_table, whose positions match the enum. The voice and BGM
 * helpers resolve to a SOUND_LIST value and call Play, which either swaps the looping clip on the
 * shared source, layers a one-shot on it, or spawns a temporary source. Play sets short lock
 * timers on explosion and hit sounds, and Update counts them down each frame to throttle repeats.
 */
using UnityEngine;

public class MySound : MonoBehaviour
{
    /// <summary>
    /// Each value is an index into sSounds and rockTimes and, by position, into sound_list_table,
    /// so adding or moving a value shifts every later path. MAX sizes those arrays and never plays,
    /// because Play rejects indexes at or past the array length.
    /// </summary>
    public enum SOUND_LIST
    {
        NO_SOUND,						// NO SOUND

        BGM_01,							// タイトル画面のBGM
        BGM_02,							// メイン画面のBGM
        JINGLE_START,					// スタート
        JINGLE_CLEAR,					// クリア
        JINGLE_GAME_OVER,				// ゲームオーバー
        SE_EXPLOSION_ZAKO,				// 爆発（小）
        SE_EXPLOSION_BOSS,				// 爆発（ボス）
        SE_EXPLOSION_BOSS_CHILD,		// 爆発（ボス子供）
        SE_EXPLOSION_BOSS_JIKI,			// 爆発（ボス自機）
        SE_HIT_VALCAN,					// 被弾（バルカン）
        SE_HIT_LASER,					// 被弾（レーザ）
        SE_HIT_LAUNCHAR,				// 被弾（ランチャー）
        SE_SHOT_VULCAN_MIN,				// バルカン射撃（弱）
        SE_SHOT_VULCAN_MAX,				// バルカン射撃（強）
        SE_SHOT_LASER_MIN,				// レーザ射撃（弱）
        SE_SHOT_LASER_MAX,				// レーザ射撃（強）
        SE_SHOT_LAUNCHAR_MIN,			// ランチャー射撃（弱）
        SE_SHOT_LAUNCHAR_MAX,			// ランチャー射撃（強）
        SE_POWER_UP,					// パワーアップ音（未使用？）
        SE_CHANGE,						// 変形
        SE_UNION,						// 合体
        SE_DECIDE,						// 決定
        SE_CANCEL,						// キャンセル
        SE_SELECT,						// 選択
        SE_BOOST,						// ブースト
        SE_LOCK,						// ロックオン
        SE_SWING,						// スワイプ音
        SE_SLASH_START,					// 自機が急停止から発信する音
        SE_BOSS_DISP,					// ボス登場ワーニング
        SE_BOSS_APPEAR,					// ボス登場効果音
        SE_SHOT_FIRE,					// ビーム発射音（未使用？）
        SE_BOSS_HIT,					// ボス被弾音
        SE_SHOT_RIPPE,					// ビームシャワー発射音
        SE_BOSS_LASER2,					// ボスレーザー（共通）
        SE_EXPLOSION_MBOSS,				// 止まったボスの爆発
        SE_PLAYER_DAMAGE,				// 自機被弾音
        SE_VOICE_WEAPON_0,				// 武器名ボイス（0）
        SE_VOICE_WEAPON_1,				// 武器名ボイス（1）
        SE_VOICE_WEAPON_2,				// 武器名ボイス（2）
        SE_VOICE_WEAPON_3,				// 武器名ボイス（3）
        SE_VOICE_WEAPON_4,				// 武器名ボイス（4）
        SE_VOICE_WEAPON_5,				// 武器名ボイス（5）
        SE_VOICE_WEAPON_6,				// 武器名ボイス（6）
        SE_VOICE_WEAPON_7,				// 武器名ボイス（7）
        SE_VOICE_WEAPON_8,				// 武器名ボイス（8）
        SE_VOICE_WEAPON_9,				// 武器名ボイス（9）
        SE_VOICE_WEAPON_10,				// 武器名ボイス（10）
        SE_VOICE_WEAPON_11,				// 武器名ボイス（11）
        SE_VOICE_WEAPON_12,				// 武器名ボイス（12）
        SE_VOICE_WEAPON_13,				// 武器名ボイス（13）
        SE_VOICE_WEAPON_14,				// 武器名ボイス（14）
        SE_VOICE_WEAPON_15,				// 武器名ボイス（15）
        SE_VOICE_WEAPON_16,				// 武器名ボイス（16）
        SE_VOICE_WEAPON_17,				// 武器名ボイス（17）
        SE_VOICE_WEAPON_GET_0,			// 武器張り付けボイス（0）
        SE_VOICE_WEAPON_GET_1,			// 武器張り付けボイス（1）
        SE_VOICE_WEAPON_GET_2,			// 武器張り付けボイス（2）
        SE_VOICE_WEAPON_GET_3,			// 武器張り付けボイス（3）
        SE_VOICE_START_0,				// ゲームスタート時ボイス（0）
        SE_VOICE_START_1,				// ゲームスタート時ボイス（1）
        SE_VOICE_GAMEOVER_0,			// ゲームオーバ時ボイス（0）
        SE_VOICE_GAMEOVER_1,			// ゲームオーバ時ボイス（1）
        SE_VOICE_GAMEOVER_2,			// ゲームオーバ時ボイス（2）
        SE_VOICE_GAMEOVER_3,			// ゲームオーバ時ボイス（3）
        SE_VOICE_CONTINUE,				// コンティニュー時
        SE_VOICE_WARNING,				// メッセージ出現時ボイス
        SE_WEAPON_BOOMERANG,			// 桜専用武器
        SE_WEAPON_WAVE,					// レーザ
        SE_WEAPON_SPRED,				// オレンジ専用武器
        SE_WEAPON_HORMING,				// ホーミング
        SE_WEAPON_ROLLING,				// ローリング
        SE_WEAPON_NOVA,					// ノヴァバスター
        SE_WEAPON_FLASH,				// フラッシュ
        SE_WEAPON_CHAIN,				// チェイン
        SE_WEAPON_NEEDLE,				// ミサイル
        SE_WEAPON_CROSS,				// クロス
        SE_WEAPON_SPRED_BALLET,			// バイオレット専用武器
        SE_WEAPON_CRACKER,				// クラッカー
        SE_WEAPON_CHARGE,				// 帯連射
        SE_WEAPON_FLASH_BOMB,			// フラッシュボム
        SE_WEAPON_CHAIN_BOMB,			// チェインボム
        SE_WEAPON_WARNING_VOICE1,		// 武器ライフ０時ワーニング１
        SE_WEAPON_WARNING_VOICE2,		// 武器ライフ０時ワーニング２
        SE_VOICE_WEAPON1_L1,			// Reボイス１
        SE_VOICE_WEAPON1_L2,			// Reボイス２
        SE_VOICE_WEAPON1_L3,			// Reボイス３
        SE_VOICE_WEAPON1_L4,			// Reボイス４
        SE_VOICE_WEAPON2_L1,			// Hrボイス１
        SE_VOICE_WEAPON2_L2,			// Hrボイス２
        SE_VOICE_WEAPON2_L3,			// Hrボイス３
        SE_VOICE_WEAPON2_L4,			// Hrボイス４
        SE_VOICE_WEAPON3_L1,			// Cuボイス１
        SE_VOICE_WEAPON3_L2,			// Cuボイス２
        SE_VOICE_WEAPON3_L3,			// Cuボイス３
        SE_VOICE_WEAPON3_L4,			// Cuボイス４
        SE_VOICE_WEAPON4_L1,			// Lbボイス１
        SE_VOICE_WEAPON4_L2,			// Lbボイス２
        SE_VOICE_WEAPON4_L3,			// Lbボイス３
        SE_VOICE_WEAPON4_L4,			// Lbボイス４
        SE_VOICE_WEAPON5_L1,			// Ehボイス１
        SE_VOICE_WEAPON5_L2,			// Ehボイス２
        SE_VOICE_WEAPON5_L3,			// Ehボイス３
        SE_VOICE_WEAPON5_L4,			// Ehボイス４
        SE_VOICE_WEAPON6_L1,			// Scボイス１
        SE_VOICE_WEAPON6_L2,			// Scボイス２
        SE_VOICE_WEAPON6_L3,			// Scボイス３
        SE_VOICE_WEAPON6_L4,			// Scボイス４
        SE_VOICE_WEAPON7_L1,			// Vbボイス１
        SE_VOICE_WEAPON7_L2,			// Vbボイス２
        SE_VOICE_WEAPON7_L3,			// Vbボイス３
        SE_VOICE_WEAPON7_L4,			// Vbボイス４
        SE_VOICE_WEAPON8_L1,			// Uvボイス１
        SE_VOICE_WEAPON8_L2,			// Uvボイス２
        SE_VOICE_WEAPON8_L3,			// Uvボイス３
        SE_VOICE_WEAPON8_L4,			// Uvボイス４
        SE_VOICE_WEAPON9_L1,			// Toボイス１
        SE_VOICE_WEAPON9_L2,			// Toボイス２
        SE_VOICE_WEAPON9_L3,			// Toボイス３
        SE_VOICE_WEAPON9_L4,			// Toボイス４
        SE_VOICE_WEAPON10_L1,			// Infボイス１
        SE_VOICE_WEAPON10_L2,			// Infボイス２
        SE_VOICE_WEAPON10_L3,			// Infボイス３
        SE_VOICE_WEAPON10_L4,			// Infボイス４
        SE_VOICE_WEAPON11_L1,			// Vcボイス１
        SE_VOICE_WEAPON11_L2,			// Vcボイス２
        SE_VOICE_WEAPON11_L3,			// Vcボイス３
        SE_VOICE_WEAPON11_L4,			// Vcボイス４
        SE_VOICE_WEAPON12_L1,			// Flボイス１
        SE_VOICE_WEAPON12_L2,			// Flボイス２
        SE_VOICE_WEAPON12_L3,			// Flボイス３
        SE_VOICE_WEAPON12_L4,			// Flボイス４
        SE_VOICE_WEAPON13_L1,			// Spボイス１
        SE_VOICE_WEAPON13_L2,			// Spボイス２
        SE_VOICE_WEAPON13_L3,			// Spボイス３
        SE_VOICE_WEAPON13_L4,			// Spボイス４
        SE_VOICE_WEAPON14_L1,			// Msボイス１
        SE_VOICE_WEAPON14_L2,			// Msボイス２
        SE_VOICE_WEAPON14_L3,			// Msボイス３
        SE_VOICE_WEAPON14_L4,			// Msボイス４
        SE_VOICE_WEAPON15_L1,			// Crボイス１
        SE_VOICE_WEAPON15_L2,			// Crボイス２
        SE_VOICE_WEAPON15_L3,			// Crボイス３
        SE_VOICE_WEAPON15_L4,			// Crボイス４
        SE_VOICE_WEAPON16_L1,			// Hbボイス１
        SE_VOICE_WEAPON16_L2,			// Hbボイス２
        SE_VOICE_WEAPON16_L3,			// Hbボイス３
        SE_VOICE_WEAPON16_L4,			// Hbボイス４
        SE_VOICE_WEAPON17_L1,			// Snボイス１
        SE_VOICE_WEAPON17_L2,			// Snボイス２
        SE_VOICE_WEAPON17_L3,			// Snボイス３
        SE_VOICE_WEAPON17_L4,			// Snボイス４
        SE_VOICE_WEAPON18_L1,			// Evボイス１
        SE_VOICE_WEAPON18_L2,			// Evボイス２
        SE_VOICE_WEAPON18_L3,			// Evボイス３
        SE_VOICE_WEAPON18_L4,			// Evボイス４
        SE_WEAPON_CURVE,				// カーブ
        BGM_03,							// レートボスのバトル
        SE_START_CALL,					// 本部からの呼びかけ
        SE_BOSS_DEAD,					// ボス撃破音
        BGM_NEW_01,						// 「GGE01」
        BGM_NEW_02,						// 「GGE02」
        BGM_NEW_03,						// 「GGE03」
        BGM_NEW_04,						// 「GGE04」
        BGM_NEW_05,						// 「GGE05(stage05)」
        BGM_NEW_06,						// 「GGE06(stage6)」
        BGM_NEW_07,						// 「GGE07(normal stage07)」
        BGM_NEW_08,						// 「GGE08(Ray of Hope)」
        BGM_NEW_09,						// 「GGE09(ST09)」
        BGM_NEW_10,						// 「GGE10」
        MAX,
    };

    /// <summary>
    /// Seconds that a sound from SE_EXPLOSION_ZAKO through SE_HIT_LAUNCHAR, other than
    /// SE_EXPLOSION_BOSS, stays locked after it plays.
    /// </summary>
    private const float ROCK_TIME = 0.5f;

    public AudioClip[] sounds = null;       // インスペクターからのセットがうまくいかないので、static なsSoundsをコピーして対処

    private static float[] rockTimes = null;                 // RockTimes[SOUND_LIST] ロックタイム
    /// <summary>
    /// Clips by SOUND_LIST index, allocated by Init and filled by Load; a null slot means no clip,
    /// which Play treats as a silent no-op.
    /// </summary>
    private static AudioClip[] sSounds = null;
    /// <summary>
    /// The one AudioSource on the Init object, with loop on; LOOP playback uses its clip slot and
    /// ONCE playback adds one-shots on it, so both share its volume.
    /// </summary>
    private static AudioSource sRefAudio = null;
    /// <summary>
    /// Becomes true after the first Load call even if the bundle was not found, so later calls
    /// never retry.
    /// </summary>
    private static bool sIsLoad = false;

    /// <summary>
    /// Set by Init; once it is non-null, further Init calls do nothing.
    /// </summary>
    private static MySound _instance;

    /// <summary>
    /// How Play outputs a clip: LOOP on the shared source's clip slot, ONCE as a one-shot on that
    /// source, CREATE_ONCE on a temporary source at the world origin. MAX takes the non-loop path,
    /// so it can set a lock yet plays nothing.
    /// </summary>
    public enum SOUND_MENU
    {
        ONCE,
        LOOP,
        CREATE_ONCE,
        MAX
    }

    /// <summary>
    /// Zero until Init sets 0.5. It is read only when Play runs, so changing it does not alter a
    /// sound already playing.
    /// </summary>
    static private float sVolume = 0;

    /// <summary>
    /// Repeated calls do nothing, because the setup runs only while _instance is null. It loads no
    /// clips; Load must be called afterwards to fill the array allocated here.
    /// </summary>
    public static void Init()
    {
        if ( _instance == null ) {
            GameObject instance = null;

            instance = new GameObject();

            instance.AddComponent<MySound>();
            instance.name = "Sound(Clone)";

            // Play returns early while this array is null, so sounds requested before Init are
            // silently dropped.
            sSounds = new AudioClip[(int)(SOUND_LIST.MAX)];
            MySound.sRefAudio = instance.AddComponent<AudioSource>();
            MySound.sRefAudio.loop = true;

            _instance = instance.GetComponent<MySound>();

            // Keeps the object, its AudioSource and its Update countdown alive across scene loads,
            // so the static references keep pointing at a live object.
            DontDestroyOnLoad(instance);

            sVolume = 0.5f;

            // 連続再生防止用
            MySound.rockTimes = new float[(int)(SOUND_LIST.MAX)];
        }

        return;
    }

    void Awake()
    {
 
    }

    void Update()
    {
        sounds = sSounds;

        float delta = Time.deltaTime;

        // Only timers from SE_EXPLOSION_ZAKO through SE_HIT_LAUNCHAR, the range Play locks,
        // count down. Others never leave zero, so they never lock.
        for (int i = (int)SOUND_LIST.SE_EXPLOSION_ZAKO ; i <= (int)SOUND_LIST.SE_HIT_LAUNCHAR; i++ ) {
            // These timers keep falling below zero after they expire, since Play only tests for a
            // positive value. At 60 frames per second a 0.5 lock clears after about 30 frames.
            MySound.rockTimes[i] -= delta;
        }

        // SE_BOSS_HIT lies outside the loop's range, so its 0.1-second lock counts down here, and
        // only while positive.
        if ( MySound.rockTimes[(int)SOUND_LIST.SE_BOSS_HIT] > 0 )
        {
            MySound.rockTimes[(int)SOUND_LIST.SE_BOSS_HIT] -= delta;
        }

        return;
    }


    // 再生
    public static void Play(SOUND_LIST list, SOUND_MENU menu)
    {
        // Returns without sound before Init, for any index at or past MAX, and for clips Load did
        // not fill.
        if (sSounds == null || (int)list >= sSounds.Length || sSounds[(int)list] == null)
        {
            return;
        }

        // LOOP neither checks nor sets lock timers, and replaces whatever the shared source was
        // looping.
        if (menu == SOUND_MENU.LOOP)
        {
            // 指定したものをループ
           MySound.sRefAudio.volume = sVolume;
           MySound.sRefAudio.clip = sSounds[(int)list];
           // Restarts the shared source from the start of the newly assigned clip.
           MySound.sRefAudio.Play();
        }
        else
        {
            // 連続再生を抑えるために、ロック時間を設定する。
            if (MySound.rockTimes[(int)list] > 0)
                return;

            // 爆発音は、ロック時間を入れない
            if (list != SOUND_LIST.SE_EXPLOSION_BOSS)
            {
                // 爆発音・被弾音の時は、ロック時間を設定する。
                if ((int)SOUND_LIST.SE_EXPLOSION_ZAKO <= (int)list && (int)list <= (int)SOUND_LIST.SE_HIT_LAUNCHAR)
                {
                    // Locks throttle repeats: after SE_HIT_LASER plays, further requests for it
                    // return at the check above until Update has subtracted 0.5 seconds of frame
                    // time. SE_EXPLOSION_BOSS lies inside this range but is excluded by the
                    // enclosing test, so it never locks.
                    MySound.rockTimes[(int)list] = MySound.ROCK_TIME;
                }
                if (list == SOUND_LIST.SE_BOSS_HIT )
                {
                    // SE_BOSS_HIT gets a shorter 0.1-second lock, counted down by the separate
                    // branch in Update.
                    MySound.rockTimes[(int)list] = 0.1f;
                }
            }

            // The lock is already set at this point, so a menu value other than ONCE or
            // CREATE_ONCE blocks the sound for its lock time without playing it.
            if (menu == SOUND_MENU.ONCE)
            {
                // 一時的に再生
                MySound.sRefAudio.volume = sVolume;
                // Writing the source volume also changes the volume of any BGM looping on it. The
                // one-shot overlaps that BGM rather than replacing it.
                sRefAudio.PlayOneShot(sSounds[(int)list]);
            }
            else if (menu == SOUND_MENU.CREATE_ONCE)
            {
                // 専用オブジェクトで再生
                MySound.sRefAudio.volume = sVolume;
                // PlayClipAtPoint plays on its own temporary object at the origin at sVolume, so
                // several such sounds can overlap and Stop does not reach them. The volume write
                // above only affects the shared source.
                AudioSource.PlayClipAtPoint(sSounds[(int)list],Vector3.zero, sVolume);
            }
        }
    }


    /// <summary>
    /// Stops the shared source, ending the looping BGM; the null check lets it run before Init.
    /// </summary>
    public static void Stop()
    {
        Debug.Log("CALL MySound#Stop");

        if (MySound.sRefAudio != null)
        {
            MySound.sRefAudio.Stop();
        }
    }

    // 音量セット(10で１になる)
    public static void setVolume(int volume)
    {
        // volume * 100 is integer arithmetic, then float division by 1000 gives volume / 10: 10
        // gives 1.0, 5 gives 0.5. There is no clamping, and the new level applies only from the
        // next Play call.
        sVolume = (volume * 100/1000f);
    }


    //-------------------------------------------------------------
    // 武器の名前
    //-------------------------------------------------------------
    public static void PlayVoice_WeaponName(int weapon_type )
    {
        // weapon_type indexes this 18-entry table directly, so it must be 0 through 17; anything
        // else throws before Play is reached.
        MySound.SOUND_LIST[] SOUND_WEAPON_TABLE =
        {
	        SOUND_LIST.SE_VOICE_WEAPON_0	,			// 武器名ボイス（0）        // ストレート
	        SOUND_LIST.SE_VOICE_WEAPON_1	,			// 武器名ボイス（1）        // オムニ
	        SOUND_LIST.SE_VOICE_WEAPON_2	,			// 武器名ボイス（2）        // ローリング
	        SOUND_LIST.SE_VOICE_WEAPON_3	,			// 武器名ボイス（3）        // フラッシュ
	        SOUND_LIST.SE_VOICE_WEAPON_4	,			// 武器名ボイス（4）        // ミサイル
	        SOUND_LIST.SE_VOICE_WEAPON_5	,			// 武器名ボイス（5）        // レーザー
	        SOUND_LIST.SE_VOICE_WEAPON_6	,			// 武器名ボイス（6）        // チェイン
	        SOUND_LIST.SE_VOICE_WEAPON_7	,			// 武器名ボイス（7）        // クロス
	        SOUND_LIST.SE_VOICE_WEAPON_8	,			// 武器名ボイス（8）        // インフォース// エキスプロージョン
	        SOUND_LIST.SE_VOICE_WEAPON_9	,			// 武器名ボイス（9）        // アース
	        SOUND_LIST.SE_VOICE_WEAPON_10	,			// 武器名ボイス（10）       // ディアナ
	        SOUND_LIST.SE_VOICE_WEAPON_11	,			// 武器名ボイス（11）       // バチカル
	        SOUND_LIST.SE_VOICE_WEAPON_12	,			// 武器名ボイス（12）       // フローレンス
	        SOUND_LIST.SE_VOICE_WEAPON_13	,			// 武器名ボイス（13）       // スイレン
	        SOUND_LIST.SE_VOICE_WEAPON_14	,			// 武器名ボイス（14）       // マーズ
	        SOUND_LIST.SE_VOICE_WEAPON_15	,			// 武器名ボイス（15）       // クラーケン
	        SOUND_LIST.SE_VOICE_WEAPON_16	,			// 武器名ボイス（16）       // ハーベスト
	        SOUND_LIST.SE_VOICE_WEAPON_17	,			// 武器名ボイス（17）       // スノードーム
        };

        // Weapon-name voices lie outside the locked range, so every call plays.
        MySound.Play ( SOUND_WEAPON_TABLE [weapon_type] , MySound.SOUND_MENU.ONCE );
    }

    //-------------------------------------------------------------
    // ゲームオーバー
    //-------------------------------------------------------------
    public static void PlayVoice_GameOver( )
    {
        // ゲームオーバー（３つあるうち一つがランダムで出る）
	    MySound.SOUND_LIST []SE_VOICE_GAMEOVER_TABLE =
	    {
		    SOUND_LIST.SE_VOICE_GAMEOVER_0			,			// ゲームオーバ時ボイス（0）
		    SOUND_LIST.SE_VOICE_GAMEOVER_1			,			// ゲームオーバ時ボイス（1）
		    SOUND_LIST.SE_VOICE_GAMEOVER_2			,			// ゲームオーバ時ボイス（2）
            SOUND_LIST.SE_VOICE_GAMEOVER_3			,			// ゲームオーバ時ボイス（3）
	    };
        // Random.Range with int arguments excludes the upper bound, so rnd_no is 0 to 3 and each
        // of the four voices is equally likely.
        int rnd_no = Random.Range(0, SE_VOICE_GAMEOVER_TABLE.Length);
        MySound.Play(SE_VOICE_GAMEOVER_TABLE[rnd_no], MySound.SOUND_MENU.ONCE);
    }

  //-------------------------------------------------------------
    // ゲームスタート
    //-------------------------------------------------------------
    public static void PlayVoice_Start()
    {
        // スタートボイス（２つあるうち一つがランダムで出る）
        MySound.SOUND_LIST[] SE_VOICE_START_TABLE =
        {
            SOUND_LIST.SE_VOICE_START_0,			// ゲームスタート時ボイス（0）
            SOUND_LIST.SE_VOICE_START_1,			// ゲームスタート時ボイス（1）
        };

        // The same pick over two entries, so rnd_no is 0 or 1.
        int rnd_no = Random.Range(0, SE_VOICE_START_TABLE.Length);

        MySound.Play(SE_VOICE_START_TABLE[rnd_no], MySound.SOUND_MENU.ONCE);
    }


    //-------------------------------------------------------------
    // 警告音（出たメッセージによって変化する）
    //-------------------------------------------------------------
    public static void PlayVoice_WarningMessage() {

        // 警告ボイス メッセージで使用していないほう
        MySound.SOUND_LIST[] SOUND_WARNING_MESSAGE_TABLE = 
        {
	        SOUND_LIST.SE_WEAPON_WARNING_VOICE1		,			// 武器ライフ０時ワーニング１
	        SOUND_LIST.SE_WEAPON_WARNING_VOICE2		,			// 武器ライフ０時ワーニング２
        };
        // Picks one of the two weapon-life warning voices with equal chance.
        int rnd_no = Random.Range(0, SOUND_WARNING_MESSAGE_TABLE.Length);

        // CREATE_ONCE lets this voice overlap the warning voice started just before it in
        // PlayVoice_Warning, since each gets its own temporary source.
        MySound.Play(SOUND_WARNING_MESSAGE_TABLE[rnd_no], MySound.SOUND_MENU.CREATE_ONCE);
    }

     
    //-------------------------------------------------------------
    // コンティニュー時のボイス
    //-------------------------------------------------------------
    public static void PlayVoice_Continue()
    {
        // コンティニュー時ボイス
        MySound.Play(SOUND_LIST.SE_VOICE_CONTINUE, MySound.SOUND_MENU.ONCE);
    }

    //-------------------------------------------------------------
    // 警告
    //-------------------------------------------------------------
    public static void PlayVoice_Warning() {

        // 警告ボイス
        MySound.Play(SOUND_LIST.SE_VOICE_WARNING, MySound.SOUND_MENU.CREATE_ONCE);

        // 警告メッセージ
        MySound.PlayVoice_WarningMessage();
    }

    //-------------------------------------------------------------
    // 武器のレベルアップ時ボイス
    //-------------------------------------------------------------
    public static void PlayVoice_WeaponLevel(int weapon_type, int level)
    {
        // Only the top is clamped: a level above 3 plays the fourth voice, while a negative level
        // throws when indexing the row.
        if (level > 3)
        {
            level = 3;
        }

        Debug.Log("PlayVoice_WeaponLevel " + weapon_type + " ::: " + level);

        // Rows are indexed by weapon_type and columns by level. Rows 0 to 7 use SE_VOICE_WEAPON1
        // to 8, row 8 uses SE_VOICE_WEAPON18, and rows 9 to 17 use the enum group with the same
        // number, so weapon_type must be 0 through 17.
        MySound.SOUND_LIST[][] SE_VOICE_WEAPON_LEVEL_TABLE =
        {
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON1_L1 		,			// Reボイス１     // ストレート
		        SOUND_LIST.SE_VOICE_WEAPON1_L2		,			// Reボイス２
		        SOUND_LIST.SE_VOICE_WEAPON1_L3		,			// Reボイス３
		        SOUND_LIST.SE_VOICE_WEAPON1_L4	 	,			// Reボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON2_L1		,			// Hrボイス１     // オムニ
		        SOUND_LIST.SE_VOICE_WEAPON2_L2		,			// Hrボイス２
		        SOUND_LIST.SE_VOICE_WEAPON2_L3		,			// Hrボイス３
		        SOUND_LIST.SE_VOICE_WEAPON2_L4		,			// Hrボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON3_L1		,			// Cuボイス１     // ローリング
		        SOUND_LIST.SE_VOICE_WEAPON3_L2		,			// Cuボイス２
		        SOUND_LIST.SE_VOICE_WEAPON3_L3		,			// Cuボイス３
		        SOUND_LIST.SE_VOICE_WEAPON3_L4		,			// Cuボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON4_L1		,			// Lbボイス１     // フラッシュ
		        SOUND_LIST.SE_VOICE_WEAPON4_L2		,			// Lbボイス２
		        SOUND_LIST.SE_VOICE_WEAPON4_L3		,			// Lbボイス３
		        SOUND_LIST.SE_VOICE_WEAPON4_L4		,			// Lbボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON5_L1		,			// Ehボイス１     // ミサイル
		        SOUND_LIST.SE_VOICE_WEAPON5_L2		,			// Ehボイス２
		        SOUND_LIST.SE_VOICE_WEAPON5_L3		,			// Ehボイス３
		        SOUND_LIST.SE_VOICE_WEAPON5_L4		,			// Ehボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON6_L1		,			// Scボイス１     // レーザー
		        SOUND_LIST.SE_VOICE_WEAPON6_L2		,			// Scボイス２
		        SOUND_LIST.SE_VOICE_WEAPON6_L3		,			// Scボイス３
		        SOUND_LIST.SE_VOICE_WEAPON6_L4		,			// Scボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON7_L1		,			// Vbボイス１     // チェイン
		        SOUND_LIST.SE_VOICE_WEAPON7_L2		,			// Vbボイス２
		        SOUND_LIST.SE_VOICE_WEAPON7_L3		,			// Vbボイス３
		        SOUND_LIST.SE_VOICE_WEAPON7_L4		,			// Vbボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON8_L1		,			// Uvボイス１     // クロス
		        SOUND_LIST.SE_VOICE_WEAPON8_L2		,			// Uvボイス２
		        SOUND_LIST.SE_VOICE_WEAPON8_L3		,			// Uvボイス３
		        SOUND_LIST.SE_VOICE_WEAPON8_L4		,			// Uvボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON18_L1		,			// Evボイス１     // エキスプロージョン
		        SOUND_LIST.SE_VOICE_WEAPON18_L2		,			// Evボイス２
		        SOUND_LIST.SE_VOICE_WEAPON18_L3		,			// Evボイス３
		        SOUND_LIST.SE_VOICE_WEAPON18_L4		,			// Evボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON9_L1		,			// Toボイス１     // アース
		        SOUND_LIST.SE_VOICE_WEAPON9_L2		,			// Toボイス２
		        SOUND_LIST.SE_VOICE_WEAPON9_L3		,			// Toボイス３
		        SOUND_LIST.SE_VOICE_WEAPON9_L4		,			// Toボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON10_L1		,			// Infボイス１    // ディアナ
		        SOUND_LIST.SE_VOICE_WEAPON10_L2		,			// Infボイス２
		        SOUND_LIST.SE_VOICE_WEAPON10_L3		,			// Infボイス３
		        SOUND_LIST.SE_VOICE_WEAPON10_L4		,			// Infボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON11_L1		,			// Vcボイス１     // バチカル
		        SOUND_LIST.SE_VOICE_WEAPON11_L2		,			// Vcボイス２
		        SOUND_LIST.SE_VOICE_WEAPON11_L3		,			// Vcボイス３
		        SOUND_LIST.SE_VOICE_WEAPON11_L4		,			// Vcボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON12_L1		,			// Flボイス１     // フローレンス
		        SOUND_LIST.SE_VOICE_WEAPON12_L2		,			// Flボイス２
		        SOUND_LIST.SE_VOICE_WEAPON12_L3		,			// Flボイス３
		        SOUND_LIST.SE_VOICE_WEAPON12_L4		,			// Flボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON13_L1		,			// Spボイス１     // スイレン
		        SOUND_LIST.SE_VOICE_WEAPON13_L2		,			// Spボイス２
		        SOUND_LIST.SE_VOICE_WEAPON13_L3		,			// Spボイス３
		        SOUND_LIST.SE_VOICE_WEAPON13_L4		,			// Spボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON14_L1		,			// Msボイス１     // マーズ
		        SOUND_LIST.SE_VOICE_WEAPON14_L2		,			// Msボイス２
		        SOUND_LIST.SE_VOICE_WEAPON14_L3		,			// Msボイス３
		        SOUND_LIST.SE_VOICE_WEAPON14_L4		,			// Msボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON15_L1		,			// Crボイス１     // クラーケン
		        SOUND_LIST.SE_VOICE_WEAPON15_L2		,			// Crボイス２
		        SOUND_LIST.SE_VOICE_WEAPON15_L3		,			// Crボイス３
		        SOUND_LIST.SE_VOICE_WEAPON15_L4		,			// Crボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON16_L1		,			// Hbボイス１     // ハーベスト
		        SOUND_LIST.SE_VOICE_WEAPON16_L2		,			// Hbボイス２
		        SOUND_LIST.SE_VOICE_WEAPON16_L3		,			// Hbボイス３
		        SOUND_LIST.SE_VOICE_WEAPON16_L4		,			// Hbボイス４
	        },
	        new SOUND_LIST[]{ SOUND_LIST.SE_VOICE_WEAPON17_L1		,			// Snボイス１     // スノードーム
		        SOUND_LIST.SE_VOICE_WEAPON17_L2		,			// Snボイス２
		        SOUND_LIST.SE_VOICE_WEAPON17_L3		,			// Snボイス３
		        SOUND_LIST.SE_VOICE_WEAPON17_L4		,			// Snボイス４
	        },
        };     

        // weapon_type 8 with level 5 clamps to 3 and plays SE_VOICE_WEAPON18_L4; weapon_type 9
        // with level 0 plays SE_VOICE_WEAPON9_L1.
        MySound.Play ( SE_VOICE_WEAPON_LEVEL_TABLE[weapon_type][level] , MySound.SOUND_MENU.ONCE );
    }

    /// <summary>
    /// The last index chosen into bgm_list by PlayBgm_SetRandomPlayNumber; within this class only
    /// PlayBgm_GetPlayNumber reads it.
    /// </summary>
    static int play_bgm_no = 0;

    /// <summary>
    /// The ten tracks picked from at random; positions 0 to 9 are the values stored in play_bgm_no
    /// and PlayerData.bgm_no.
    /// </summary>
    static MySound.SOUND_LIST[] bgm_list =
    {
	    MySound.SOUND_LIST.BGM_NEW_01,					// 「GGE01」
        MySound.SOUND_LIST.BGM_NEW_02,					// 「GGE02」
        MySound.SOUND_LIST.BGM_NEW_03,					// 「GGE03」
        MySound.SOUND_LIST.BGM_NEW_04,					// 「GGE04」
        MySound.SOUND_LIST.BGM_NEW_05,					// 「GGE05(stage05)」
        MySound.SOUND_LIST.BGM_NEW_06,					// 「GGE06(stage6)」
        MySound.SOUND_LIST.BGM_NEW_07,					// 「GGE07(normal stage07)」
        MySound.SOUND_LIST.BGM_NEW_08,					// 「GGE08(Ray of Hope)」
        MySound.SOUND_LIST.BGM_NEW_09,					// 「GGE09(ST09)」
        MySound.SOUND_LIST.BGM_NEW_10,					// 「GGE10」
    };

    //-------------------------------------------------------------
    // ＢＧＭランダム再生番号のセット
    //-------------------------------------------------------------
    public static void PlayBgm_SetRandomPlayNumber()
    {
        // The range excludes the upper bound, giving 0 to 9.
        int rnd_no = Random.Range(0, bgm_list.Length);
        MySound.play_bgm_no = rnd_no;

        // PlayBgm_RandomPlay reads this copy, not play_bgm_no, so the choice made here is what it
        // plays; call this first to get a new track.
        PlayerData.bgm_no = rnd_no;
    }
    /// <summary>
    /// Returns the stored pick without choosing again.
    /// </summary>
    public static int PlayBgm_GetPlayNumber()
    {
        return MySound.play_bgm_no;
    }

    /// <summary>
    /// Resource paths in SOUND_LIST order: entry i is loaded into sSounds[i], so the table needs at
    /// least MAX entries and must stay in step with the enum. Load skips any null or empty entry,
    /// which leaves that sound silent. A repeated path loads the same asset into several slots.
    /// </summary>
    private static string[] sound_list_table =
    {
	    string.Empty,									// NO DATA
	    "Sound/bgm/bgm01_stage",							// タイトル画面のBGM
	    "Sound/bgm/GGE11 boss",							// メイン画面のBGM
	    "Sound/jingle/GGE12 StageStart",					// スタートのジングル
	    "Sound/jingle/GGE13 StageClear",					// クリアのジングル
	    "Sound/jingle/GGE14 Gameover",					// ゲームオーバーのジングル
	    "Sound/se/se01",									// 爆発（小）
	    "Sound/se/se02",									// 爆発（ボス）
	    "Sound/se/se03",									// 爆発（ボス子供）
	    "Sound/se/se04",									// 爆発（ボス自機）
	    "Sound/se/se05",									// 被弾（バルカン）
	    "Sound/se/se13",									// レイザー
	    "Sound/se/se07",									// ボム
	    "Sound/se/se08",									// バルカン攻撃（弱）
	    "Sound/se/se09",									// バルカン攻撃（強）
	    "Sound/se/se10",									// ライザー攻撃（弱）
	    "Sound/se/se11",									// ライザー攻撃（強）
	    "Sound/se/se12",									// おわん攻撃（弱）
	    "Sound/se/se13",									// おわん攻撃（強）
	    "Sound/se/se14",									// アイテム取得音
	    "Sound/se/se15",									// 変形（通常からブッチ）
	    "Sound/se/se16",									// 合体
	    "Sound/se/se17",									// 決定
	    "Sound/se/se18",									// キャンセル
	    "Sound/se/se17",									// 選択
	    "Sound/se/se20",									// ブースト
	    "Sound/se/se21",									// ロックオン
	    "Sound/se/se22",									// ロックオン
	    "Sound/se/se23",									// 爆発（ボス）
	    "Sound/se/se24",									// オレンジチェンジ
	    "Sound/se/se25",									// ボス登場
	    "Sound/se/se26",									// ビーム発射
	    "Sound/se/se27",									// ディアナ
	    "Sound/se/se28",									// アイテム劣化音（小）
	    "Sound/se/se29",									// 選択（メニュー）
	    "Sound/se/se01_2",								// ゲーム開始認証音の子供
	    "Sound/se/se27_2",								// ゲーム開始認証音
	    "Sound/se/vox01",									// 武器名ボイス（01）
	    "Sound/se/vox02",									// 武器名ボイス（02）
	    "Sound/se/vox03",									// 武器名ボイス（03）
	    "Sound/se/vox04",									// 武器名ボイス（04）
	    "Sound/se/vox05",									// 武器名ボイス（05）
	    "Sound/se/vox06",									// 武器名ボイス（06）
	    "Sound/se/vox07",									// 武器名ボイス（07）
	    "Sound/se/vox08",									// 武器名ボイス（08）
	    "Sound/se/vox30",									// 武器名ボイス（08-2）
	    "Sound/se/vox09",									// 武器名ボイス（09）
	    "Sound/se/vox10",									// 武器名ボイス（10）
	    "Sound/se/vox11",									// 武器名ボイス（11）
	    "Sound/se/vox12",									// 武器名ボイス（12）
	    "Sound/se/vox13",									// 武器名ボイス（13）
	    "Sound/se/vox14",									// 武器名ボイス（14）
	    "Sound/se/vox15",									// 武器名ボイス（15）
	    "Sound/se/vox16",									// 武器名ボイス（16）
	    "Sound/se/vox17",									// 武器名ボイス（17）
	    "Sound/se/vox18",
	    "Sound/se/vox19",
	    "Sound/se/vox20",
	    "Sound/se/vox21",
	    "Sound/se/vox22",
	    "Sound/se/vox23",
	    "Sound/se/vox24",
	    "Sound/se/vox25",
	    "Sound/se/vox26",
	    "Sound/se/vox27",
	    "Sound/se/vox28",
	    "Sound/se/vox29",
	    "Sound/se/se30",									// 武器レベルアップ
	    "Sound/se/se31",									// ボス登場警告
	    "Sound/se/se32",									// ビーム発射
	    "Sound/se/se33",									// ボス被弾音
	    "Sound/se/se34",									// ビーム発射（２連射）
	    "Sound/se/se35",									// ボスのレーザー（共通）
	    "Sound/se/se36",									// 爆発（動いていないボス）
	    "Sound/se/se37",									// 自機爆発
	    "Sound/se/se38",									// ゲームオーバーのボイス（00）
	    "Sound/se/se39",									// ゲームオーバーのボイス（01）
	    "Sound/se/se40",									// ゲームオーバーのボイス（02）
	    "Sound/se/se41",									// ゲームオーバーのボイス（03）
	    "Sound/se/se42",									// コンティニューのボイス
	    "Sound/se/se43",									// アラート
	    "Sound/se/se44",									// 装備武器解除
	    "Sound/se/vox31",
	    "Sound/se/vox32",
	    "Sound/se/vom001",
	    "Sound/se/vom002",
	    "Sound/se/vom003",
	    "Sound/se/vom004",
	    "Sound/se/vom005",
	    "Sound/se/vom006",
	    "Sound/se/vom007",
	    "Sound/se/vom008",
	    "Sound/se/vom009",
	    "Sound/se/vom010",
	    "Sound/se/vom011",
	    "Sound/se/vom012",
	    "Sound/se/vom013",
	    "Sound/se/vom014",
	    "Sound/se/vom015",
	    "Sound/se/vom016",
	    "Sound/se/vom017",
	    "Sound/se/vom018",
	    "Sound/se/vom019",
	    "Sound/se/vom020",
	    "Sound/se/vom021",
	    "Sound/se/vom022",
	    "Sound/se/vom023",
	    "Sound/se/vom024",
	    "Sound/se/vom025",
	    "Sound/se/vom026",
	    "Sound/se/vom027",
	    "Sound/se/vom028",
	    "Sound/se/vom029",
	    "Sound/se/vom030",
	    "Sound/se/vom031",
	    "Sound/se/vom032",
	    "Sound/se/vom033",
	    "Sound/se/vom034",
	    "Sound/se/vom035",
	    "Sound/se/vom036",
	    "Sound/se/vom037",
	    "Sound/se/vom038",
	    "Sound/se/vom039",
	    "Sound/se/vom040",
	    "Sound/se/vom041",
	    "Sound/se/vom042",
	    "Sound/se/vom043",
	    "Sound/se/vom044",
	    "Sound/se/vom045",
	    "Sound/se/vom046",
	    "Sound/se/vom047",
	    "Sound/se/vom048",
	    "Sound/se/vom049",
	    "Sound/se/vom050",
	    "Sound/se/vom051",
	    "Sound/se/vom052",
	    "Sound/se/vom053",
	    "Sound/se/vom054",
	    "Sound/se/vom055",
	    "Sound/se/vom056",
	    "Sound/se/vom057",
	    "Sound/se/vom058",
	    "Sound/se/vom059",
	    "Sound/se/vom060",
	    "Sound/se/vom061",
	    "Sound/se/vom062",
	    "Sound/se/vom063",
	    "Sound/se/vom064",
	    "Sound/se/vom065",
	    "Sound/se/vom066",
	    "Sound/se/vom067",
	    "Sound/se/vom068",
	    "Sound/se/vom069",
	    "Sound/se/vom070",
	    "Sound/se/vom071",
	    "Sound/se/vom072",
	    "Sound/se/se45",									// 撃破音
	    "Sound/bgm/bgm01_stage",							// 音楽間奏(撃破後)
	    "Sound/se/se19",									// 音楽間奏(撃破後)
	    "Sound/se/se47",									// ボスソード音(登場時)
        
        
	    // -------------------------------------------------------
	    // 以下新規BGM
	    // -------------------------------------------------------
	    "Sound/bgm/GGE01(composerA)",					// 「GGE01」
        "Sound/bgm/GGE02(composerA)",					// 「GGE02」
        "Sound/bgm/GGE03(composerA)",					// 「GGE03」
        "Sound/bgm/GGE04",					// 「GGE04」
        "Sound/bgm/GGE05 stage5",							// 「GGE05(stage05)」
        "Sound/bgm/GGE06stage6",							// 「GGE06(stage6)」
        "Sound/bgm/GGE07Stege 「Hinders - Composer B」(16bit-44.1KHz-Loop)-2 (修正版)",					// 「GGE07(normal stage07)」
        "Sound/bgm/GGE08ComposerC_Ray_of_Hope",					// 「GGE08(Ray of Hope)」
        "Sound/bgm/GGE09ST09(composerD)1648",				// 「GGE09(ST09)」
        "Sound/bgm/GGE10GGE(composerE)20140603",			// 「GGE10」
    };


    //-------------------------------------------------------------
    // ＢＧＭランダム再生
    //-------------------------------------------------------------
    public static void PlayBgm_RandomPlay()
    {
        // Uses PlayerData.bgm_no as an index into bgm_list, so it must be 0 through 9. Nothing
        // random happens here; the track loops on the shared source and replaces any previous BGM.
        MySound.Play(bgm_list[PlayerData.bgm_no], MySound.SOUND_MENU.LOOP);

        Debug.Log("PLAY BGM");
    }


    // ロード
    public static void Load()
    {
        // Loads at most once, because the flag below is set even when the bundle lookup fails.
        // Init must run first, since this writes into the sSounds array that Init allocates.
        if (!sIsLoad)
        {
            string abName = "sound";

            // A null result from the bundle lookup skips all clip loading and leaves every slot
            // null.
            AssetBundle ab = AssetBundleManager.Get(abName);
            if (ab != null)
            {
                // サウンド
                for (int i = 0; i < (int)(SOUND_LIST.MAX); i++)
                {
                    if (!string.IsNullOrEmpty(sound_list_table[i]))
                    {
                        // Each path is fetched by name from the same sound bundle and cast to
                        // AudioClip; a null result leaves the slot empty and Play skips it.
                        sSounds[i] = (AudioClip)MonoSingleton<Stg2AbMan>.instance.Get(abName, sound_list_table[i]);
                    }
                }
            }
            sIsLoad = true;
        }
    }
    // 検索したパスを引っ張ってくる
    // dir：  検索するディレクトリ
    // search_file : 検索するファイル
    // 返り値；見つけたパス、見つからなかったら null
    private static string GetFilePath(string dir, string search_file)
    {
        // Depth-first search: a match directly in dir wins, taking the first path GetFiles
        // returns. Otherwise each subdirectory is searched in turn and the first hit is returned.
        // search_file is a GetFiles search pattern, so wildcards are allowed.
        string[] pathList = System.IO.Directory.GetFiles(dir, search_file);
        if (pathList.Length > 0)
        {
            return pathList[0];
        }
        else
        {
            // 子ディレクトリも検索
            string[] childDirList = System.IO.Directory.GetDirectories(dir);
            foreach (string childDirPath in childDirList)
            {
                string retPath = GetFilePath(childDirPath, search_file);
                if (retPath != null)
                {
                    return retPath;
                }
            }
            // Reached when neither dir nor any subdirectory holds a match; a recursive caller then
            // goes on to the next sibling directory.
            return null;
        }
    }
}
