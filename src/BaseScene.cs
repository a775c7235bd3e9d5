/*
 * Base MonoBehaviour for a scene. Awake adds a GlobalScriptManLoader component, runs the shared
 * setup in defaultInit and then the subclass hook Init. Each frame, Update ticks Fade, MyInput and
 * FPS, then dispatches on sceneState. The state stays START while the fade runs, becomes PLAY once
 * it stops, and becomes END after StartChangeScene requests a fade-out; in END, ChangeScene loads
 * the stored nextScene once that fade has finished. OnGUI draws the subclass's DrawGUI first and
 * the fade over it, so subclasses override Init, UpdatePlay and DrawGUI and leave the state
 * machine here.
 */
using UnityEngine;

/// <summary>
/// この中を削っても画面の状態は変わらない
/// e.g. バックグラウンドの描画、画面のタイトル
/// </summary>
public class BaseScene : MonoBehaviour {

    /// <summary>
    /// Read once, in defaultInit, and passed to Draw.SetGUISkin, so its value must be set before
    /// Awake runs.
    /// </summary>
    public GUISkin customSkin;

    /// <summary>
    /// 背景画像
    /// </summary>
    protected Texture background;
    /// <summary>
    /// スクリーンの横幅・縦幅を見る
    /// </summary>
    protected float sw, sh;

    /// <summary>
    /// Target scene saved by StartChangeScene; UpdateEnd reads it each frame until the fade-out
    /// ends.
    /// </summary>
    protected string nextScene;

    protected SceneState sceneState;

    private MyInput input;

    #region 初期化
    /// <summary>
    /// defaultInit runs before Init so the shared setup, including Fade.Init, is done before a
    /// subclass's Init requests a fade.
    /// </summary>
    virtual protected void Awake() {
        gameObject.AddComponent<GlobalScriptManLoader>();

        

        defaultInit();
        Init();
    }

    void Start() {
        EachStart();
    }

    /// <summary>
    /// Updateの前に1度だけ通る
    /// </summary>
    virtual protected void EachStart() { 
    
    }

    /// <summary>
    /// Awakeの切り離し的な
    /// </summary>
    virtual protected void defaultInit() {
        Application.targetFrameRate = 60;

        // デフォルトに設定する。
        Draw.SetGUISkin(customSkin);

        //スクリーンの設定（GUI３２０＊４８０ワールド４８０＊５６０の空間に変更）
        Draw.SetScreen(Screen.width, Screen.height);
        // sw and sh keep the screen size as of Awake, while DrawSceneName and DrawBackground read
        // Screen again on each call.
        sw = Screen.width;
        sh = Screen.height;

        //USESCROLLVIEWをtrue/falseで使い分けられる。trueを宣言すればスクロールビューになる
        Draw.onScroll();

        //現在のシーンのゲームルートオブジェクトを登録
        GameManager.SetNowScene(gameObject);

        // Starting in START keeps UpdatePlay from running until the opening fade requested by Init
        // has finished.
        sceneState = SceneState.START;

        MyInput.InitInput();

        //スクリーンの設定（GUI３２０＊４８０ワールド４８０＊５６０の空間に変更）
        Draw.SetScreen(Screen.width, Screen.height);

        Fade.Init();

        Hit.InitHit();

        MyMath.InitMath();
    }

    virtual protected void Init() {
        Fade.FadeRequest(EnumFade.FADE_IN);
    }
    #endregion

    #region Update
    virtual protected void Update() {
        Fade.Update();
        MyInput.Update();

        // Android限定。ホーム・メニューキーでアプリが閉じる。
        QuitGame();

        FPS.Update();

        switch(sceneState) {
            case SceneState.START:
                UpdateStart();
                break;
            case SceneState.PLAY:
                UpdatePlay();
                break;
            case SceneState.END:
                UpdateEnd();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// start時の処理
    /// </summary>
    virtual protected void UpdateStart() {
        // While Fade.IsRun reports true the scene stays in START; the first frame it reports false
        // switches to PLAY.
        if(!Fade.IsRun()) {
            sceneState = SceneState.PLAY;
        }
    }

    /// <summary>
    /// play時の処理
    /// </summary>
    virtual protected void UpdatePlay() {
        if(MyInput.GetMouseClick(0)) {

        }
    }

    /// <summary>
    /// end時の処理
    /// </summary>
    virtual protected void UpdateEnd() {
        // Called every frame in END, but ChangeScene does nothing while the fade runs, so the load
        // happens only once the screen has faded out.
        ChangeScene(nextScene);
    }
    #endregion

    #region 描画

    private void OnGUI() {
        DrawGUI();
        Fade.DrawGUI();
    }

    virtual protected void DrawGUI() {
    
    }
    #endregion

    #region Scene遷移
    /// <summary>
    /// Switching to END stops UpdatePlay calls, and UpdateEnd then retries the load each frame
    /// until the fade-out is done.
    /// </summary>
    virtual protected void StartChangeScene (string scene) {
        Fade.FadeRequest (EnumFade.FADE_OUT);
        nextScene = scene;
        sceneState = SceneState.END;
    }
    
    //渡されたシーンに遷移する
    virtual protected void ChangeScene (string sceneName ) {
        if(!Fade.IsRun()) {
            // Records the current level name before loading, so GameManager holds the name of the
            // scene being left.
            GameManager.SetPreSceneName(Application.loadedLevelName);
            Application.LoadLevel( sceneName );
        }
    }

    protected void AddScene(string sceneName) {
        Application.LoadLevelAdditive(sceneName);
    }
    #endregion

    #region 現在のシーン名の表示など共通の描画
    //現在のシーン名を描画する
    protected void DrawSceneName() {
        int width = Screen.width;
        int height = Screen.height;

        // The origin is minus half the screen on each axis, with the full size, e.g. at 640x960
        // the text rectangle starts at (-320, -480) and is 640x960.
        Draw.DrawText((float)width/-2.0f, (float)height/-2.0f, (float)width, (float)height, Application.loadedLevelName, "Japan");
    }

    //背景を描画する
    protected void DrawBackground() {
        int width = Screen.width;
        int height = Screen.height;

        // Covers the whole screen from (0,0) with background; nothing is drawn here unless a
        // subclass sets that texture.
        Draw.DrawTexture(0.0f, 0.0f, (float) width, (float) height, background);
    }
    #endregion

    // Android限定でアプリを抜けれるようにする
    private void QuitGame() {
        if( Application.platform == RuntimePlatform.Android ){
            if( Input.GetKey(KeyCode.Home )
             || Input.GetKey(KeyCode.Menu))
            {
                Application.Quit();
            }
        }
    }

    public SceneState GetSceneState() {
        return sceneState;
    }
}
