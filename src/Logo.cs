/*
 * Logo scene that resets the time scale and initialises and loads PlayerData and GameManager. It
 * starts the change to the asset bundle loading scene after 3 seconds of PLAY or on a touch
 * release, whichever comes first.
 */
using UnityEngine;

public class Logo : GalaxyBaseScene
{

    private const string NEXT_SCENE = "load_assetbundle";
    private float start_time;
    //---
    protected override void Init()
    {
        Time.timeScale = 1.0f;
        PlayerData.GetInstance().Init();
        PlayerData.GetInstance().Load();
        GameManager.Load();
        this.start_time = 0.0f;
    }
    
    protected override void UpdatePlay()
    {
        // Uses scaled delta time, which counts because Init sets timeScale back to 1.
        start_time += Time.deltaTime;
        if( start_time > 3.0f ){
            MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
            StartChangeScene(NEXT_SCENE);
            // Returning skips the touch check, so StartChangeScene cannot be called twice in the
            // same frame.
            return;
        }
        if( MyInput.GetTouchRelease(0) ){
            MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
            StartChangeScene(NEXT_SCENE);
        }
        ngui_logo.update();
    }
    
    protected override void DrawGUI()
    {
    }
}
