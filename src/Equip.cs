/*
 * Equipment scene that steps through an integer state. In state 0 it drives ngui_equipment until a
 * choice is made, either returning to the title or storing the chosen weapon and starting a launch
 * effect. State 1 moves the blue ship forward along z with speed rising each frame; once Hit
 * reports the ship off screen, it counts time down and then starts the change to the play scene.
 * Init places the mothership, hides the ship's first child until launch, and swaps the skybox's
 * down texture.
 */
using UnityEngine;

public class Equip : GalaxyBaseScene {

    public enum WEAPON_MENU : int {
        SPREAD_SHOT,
        LASER_BLASTER,
        RING_LASER,
        BOOMERANG_SHOT,
        WAVE_LASER,
        THUNDER_LASER,
        BEAM_MINE,
        STAN_SHOT,
        SUB_Vulcan,
        MAX
    }
    Texture selectWeaponTexture;

    Vector2 scrollPosition;
    private float ratio;
    private int state;
    GameObject blueShipObject;
    private float nowSpeed;
    private float addSpeed = 1.0f;
    private float time = 1.0f;

    protected override void Init()
    {
        Fade.RequestFadeInBlack();

        ngui_equipment.init( );

        GameObject obj = GameObject.Find("equip_mothership_01");
        // Moves the mothership to z = 10 while keeping its x and y.
        obj.transform.position = new Vector3( obj.transform.position.x, obj.transform.position.y, 10.0f);
        blueShipObject = obj.transform.GetChild(0).gameObject;
        // The ship's first child stays hidden until the launch in UpdatePlay turns it back on.
        blueShipObject.transform.GetChild(0).gameObject.SetActiveRecursively(false);
        ChangeSkyBox();
        Resources.UnloadUnusedAssets();
    }
    
    protected override void UpdatePlay()
    {
        if(state == 0) {
            ngui_equipment.update();

            if (ngui_equipment.is_active()) {
                // タイトルリターンを選択された場合の処理。購入票番号が帰ってくるだけだったので処理を分けた
                if (ngui_equipment.get_return_title()) {
                    MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
                    StartChangeScene("title");
                } else {
                    int weaponId = ngui_equipment.get_weapon();
                    // The menu index is stored plus one, e.g. index 0 is saved as weapon 1.
                    GameManager.SetWeapon(weaponId + 1);
                    GameObject DirectinalLightObj = GameObject.Find("Directional light");
                    DirectinalLightObj.GetComponent<Light>().color = new Color(0.75f, 0.75f, 0.75f);
                    //移動演出開始
                    MySound.Play(MySound.SOUND_LIST.SE_BOOST, MySound.SOUND_MENU.ONCE);
                    // Leaving state 0 stops ngui_equipment updates, so the choice is acted on only
                    // once.
                    state++;
                    blueShipObject.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                }
            }
        } else if(state == 1) {
            nowSpeed += addSpeed;
            Vector3 pos = blueShipObject.transform.position;
            // Speed grows by 1 each frame and the step is speed/60, so frames 1, 2 and 3 move z by
            // about 0.017, 0.033 and 0.05.
            pos.z += (nowSpeed * 1.0f / 60f);
            blueShipObject.transform.position = pos;
            if(Hit.HitScreenOutObject(ref pos)) {
                // After the ship leaves the screen, time starts at 1.0 and drops by 1/60 per
                // frame, giving about 60 more frames before the scene change; the state then moves
                // to 2 so StartChangeScene is requested once.
                time -= (1.0f / 60f);
                //変更スペースが出現したてからは少しタイム余計に確保
                if (time < 0.0f) { StartChangeScene("play");state++;}
            }
        } else if(state == 2) {
        
        }
    }

    protected override void DrawGUI()
    {
    }

    protected void ChangeSkyBox() {
        
        string[] sideName = {"_FrontTex", "_BackTex", "_LeftTex", "_RightTex", "_UpTex","_DownTex"};
        Texture downTex = (Texture)Resources.Load("True/Back/galaxy_02");
        Material sky = RenderSettings.skybox;
        // Index 5 is _DownTex, so only the skybox's down face receives the loaded galaxy texture.
        sky.SetTexture(sideName[5], downTex);
    }
}
