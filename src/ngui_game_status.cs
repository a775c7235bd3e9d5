/*
 * Builds and runs a status screen that shows the equipped sub-weapon and its skills, the blade
 * level, and current and maximum shields. Start creates every NGUI sprite and then fills them
 * through Set_SkillParam and change_subweapon_powerup_gauge, which read PlayerData and GameManager
 * and display values only by swapping sprite names. Update polls the global dialog flag to hide or
 * restore the parts while the shop prefab is open. It also handles clicks by raycasting and
 * comparing the hit object's name. The back button tears everything down through DeleteObject and
 * raises status, which the owner reads through GetStatus.
 */
using UnityEngine;

public class ngui_game_status : MonoBehaviour
{
    private Ngui_Lib ngui;
    /// <summary>
    /// Raised only after the back button has run DeleteObject, and read from outside through
    /// GetStatus.
    /// </summary>
    private bool status = false;		// 今回終了する時=true

    GameObject bg_plate;			// プレート背景
    GameObject title_plate_spr;			// タイトルプレート画像
    GameObject back_button_spr;			// バックボタン
    GameObject shop_spr;				// ショップボタン

    /// <summary>
    /// The three window pieces are not switched by disp_ObjectParts; they stay visible while other
    /// parts hide and are removed only in DeleteObject.
    /// </summary>
    GameObject[] window_spr;			// 基調色

    GameObject[] plate_category;		// カテゴリ別画像

    GameObject item_guage_spr = null;		// アイテム画面メーター
    GameObject item_spr = null;			// サブウェポンイメージ
    GameObject item_name_spr = null;		// サブウェポン名前
    GameObject item_level_spr = null;		// レベル数値表示

    GameObject blade_level_spr;			// ブレードレベル数値表示
    GameObject blade_icon_spr;			// ブレードアイコン

    GameObject[] shield_num_spr;		// シールド残機数
    GameObject[,] sub_weapon_skill_spr;		// スキル部分

    /// <summary>
    /// Remembers that an earlier frame saw a dialog, so the first frame after it closes restores
    /// the parts and re-enables the back button exactly once.
    /// </summary>
    private bool isDialogActive = false;
    /// <summary>
    /// Assigned only when the shop button spawns the shop prefab; Update reads its ngui_shop
    /// component while a dialog is active.
    /// </summary>
    GameObject shop_obj;

    /// <summary>
    /// Only the local z changes, so x and y layout set by create_sprite is kept; parts moved to -1
    /// sit in front of the plate at -0.15 along z.
    /// </summary>
    void change_ObjectDepth(GameObject obj, float depth)
    {
        Vector3 pos = obj.transform.localPosition;
        pos.z = depth;
        obj.transform.localPosition = pos;
    }


    /// <summary>
    /// Rewrites the sub-weapon panel from the currently equipped weapon and packs its nonzero skill
    /// values into the three skill rows from the top.
    /// </summary>
    void Set_SkillParam()
    {
        UIAtlas atlas = ngui.get_Atlas();

        PlayerData pdata = PlayerData.GetInstance();

        int player_sub_weapon = pdata.getPlayerEquipWeapon();

        UISprite sprite;

        float height, width;

        int i, j;
        int skill_cnt = 0;
        int score;
        // The equipped slot is resolved to box contents first, and type, level and skill table are
        // all read from that one value.
        int contents_box = pdata.weapon_box_Contents_Get(player_sub_weapon);
        int sub_weapon_type = pdata.weapon_getType(contents_box);
        int weapon_level = pdata.weapon_getLevel(contents_box);
        int[] table = pdata.weapon_getTable(contents_box);	// テーブルを取得

        sprite = (UISprite)item_spr.GetComponent("UISprite");
        // Sprite names are built by appending numbers, so type 2 selects "pw_item2"; the atlas
        // needs a sprite for every possible value.
        sprite.spriteName = "pw_item" + sub_weapon_type;
        sprite = (UISprite)item_name_spr.GetComponent("UISprite");
        sprite.spriteName = "pw_name_" + sub_weapon_type;
        sprite = (UISprite)item_level_spr.GetComponent("UISprite");
        sprite.spriteName = "disp_level_" + weapon_level;

        skill_cnt = 0;

        // All twelve skill sprites are hidden first, so rows left over from a weapon with more
        // skills do not stay on screen.
        for (i = 0; i < 3; i++)
        {
            for (j = 0; j < 4; j++)
            {
                sub_weapon_skill_spr[i, j].SetActiveRecursively(false);
            }
        }
        // Table entries 2 to 9 hold eight skill values, and index i picks "skill_name" + i. Zero
        // entries are skipped, so if only entries 3 and 6 are nonzero, row 0 shows skill_name1 and
        // row 1 shows skill_name4.
        for (i = 0; i < 8; i++)
        {

            score = table[i + 2];

            if (score == 0)
            {
                continue;
            }
            for (j = 0; j < 4; j++)
            {
                sub_weapon_skill_spr[skill_cnt, j].SetActiveRecursively(true);
            }

            sprite = (UISprite)sub_weapon_skill_spr[skill_cnt, 0].GetComponent("UISprite");
            sprite.spriteName = "skill_name" + i;
            // The scale is set to the atlas sprite's outer size, so each skill name is drawn at
            // its own pixel size rather than the size of the sprite it replaced.
            height = atlas.GetSprite(sprite.spriteName).outer.height;
            width = atlas.GetSprite(sprite.spriteName).outer.width;
            sub_weapon_skill_spr[skill_cnt, 0].transform.localScale = new Vector3(width, height, 0);

            // j is reused as the digit holder because the column loop has finished. For 157 this
            // gives 1, then 57 gives 5, then 7; a value of 8 shows leading zeros as 0, 0, 8.
            j = score / 100;
            sprite = (UISprite)sub_weapon_skill_spr[skill_cnt, 1].GetComponent("UISprite");
            sprite.spriteName = "num_" + j;

            score %= 100;
            j = score / 10;
            sprite = (UISprite)sub_weapon_skill_spr[skill_cnt, 2].GetComponent("UISprite");
            sprite.spriteName = "num_" + j;

            score %= 10;
            j = score;
            sprite = (UISprite)sub_weapon_skill_spr[skill_cnt, 3].GetComponent("UISprite");
            sprite.spriteName = "num_" + j;

            skill_cnt++;
        }

    }


    // Use this for initialization
    void Start()
    {
        // Cleared again here so a fresh start reports the screen as still open.
        status = false;
        GameObject ngui_obj = GameObject.Find("Interface");
        // A new Ngui_Lib is attached to the shared "Interface" object, and DeleteObject destroys
        // this instance.
        ngui = ngui_obj.AddComponent<Ngui_Lib>();
        ngui.init("material/status_atlas");
        Ngui_Lib.Set_AB_Texture("status_atlas");


        plate_category = new GameObject[3];
        shield_num_spr = new GameObject[5];
        sub_weapon_skill_spr = new GameObject[3, 4];			// [3][4] = [{name},{num 100},{num 10},{num 1}]
        window_spr = new GameObject[3];
        float item_x = 0;
        float item_y = 200f;

        Vector3 pos = Vector3.zero;
        float base_atlas_height = 400f;	// 設計上指定の高さ

        // ウインドウ画像表示(中)
        pos.x = 0;
        // Half of 400 plus 14 puts the top piece at y 214, and the bottom piece mirrors it at y
        // -214.
        pos.y = base_atlas_height / 2 + 14;
        pos.z = 0;
        window_spr[0] = new GameObject();
        ngui.create_sprite(window_spr[0], "window_spr[0]", "window_top", pos, 1, Ngui_Lib.POS.CC);

        // ウインドウ画像表示(下)
        pos.x = 0;
        pos.y = -base_atlas_height / 2 - 14;
        window_spr[1] = new GameObject();
        ngui.create_sprite(window_spr[1], "window_spr[1]", "window_bottom", pos, 1, Ngui_Lib.POS.CC);


        // ウインドウ画像をスケール変更して表示(下層で大きくはみ出す)

        pos.x = 0;
        pos.y = 0;
        window_spr[2] = new GameObject();
        ngui.create_sprite(window_spr[2], "window_spr[2]", "window_center", pos, 1, Ngui_Lib.POS.CC);
        float height, width;
        width = 235 * 2;
        height = 193 * 2;
        window_spr[2].transform.localScale = new Vector3(width, height, 0);


        // 背景プレート
        bg_plate = new GameObject();
        // pos is still (0, 0, 0) from the center window piece, so the plate is centered.
        ngui.create_sprite(bg_plate, "bg_plate", "bg_plate", pos, 0, Ngui_Lib.POS.CC);
        // A 1000 by 1000 plate at alpha 0.65 dims whatever lies behind the screen.
        bg_plate.transform.localScale = new Vector3(1000, 1000, 0);
        change_ObjectDepth(bg_plate, -0.15f);
        Ngui_Lib.change_color_alpha(bg_plate, 0.65f);	// 暗く不透明


        // タイトル
        pos.x = 0;
        pos.y = 300;
        title_plate_spr = new GameObject();
        ngui.create_sprite(title_plate_spr, "title_plate_spr", "title", pos, 1, Ngui_Lib.POS.L);		// UISpriteを生成,ピボットを左端
        change_ObjectDepth(title_plate_spr, -1);

        // バックボタン
        pos.x = 0;
        pos.y = 300;
        back_button_spr = new GameObject();
        // The title and back button share the point (0, 300); with left and right pivots, the
        // title extends rightward and the button leftward, so they do not overlap.
        ngui.create_sprite(back_button_spr, "back_button_spr", "back_button", pos, 1, Ngui_Lib.POS.R);	// UISpriteを生成,ピボットを右端
        // The collider lets the raycast in Update hit this sprite; Update matches the same name
        // strings given to create_sprite here.
        Ngui_Lib.AddWidgetCollider(back_button_spr);
        change_ObjectDepth(back_button_spr, -1);


        // ショップ
        pos.x = 146;
        pos.y = -181;
        shop_spr = new GameObject();
        ngui.create_sprite(shop_spr, "shop_spr", "btn_shop", pos, 1, Ngui_Lib.POS.CC);
        Ngui_Lib.AddWidgetCollider(shop_spr);
        change_ObjectDepth(shop_spr, -1);
        // Hidden at start, but disp_ObjectParts(true) activates it, so it appears once a dialog
        // has opened and closed.
        shop_spr.SetActiveRecursively(false);


        // サブウェポン画面////////////////////////////////////////////////////////////////////////////////
        item_x = -90;
        item_y = 195;

        // カテゴリプレート
        pos.x = 0;
        pos.y = item_y;
        plate_category[0] = new GameObject();
        ngui.create_sprite(plate_category[0], "plate_category0", "plate_category0", pos, 1, Ngui_Lib.POS.CC);

        // アイテムパワーアップゲージ(後ろ側が表示されない透け効果のあるもの)
        pos.x = -80 + item_x;
        // With item_x -90 and item_y 195, the gauge and the item image sit at (-170, 165).
        pos.y = -30 + item_y;
        item_guage_spr = new GameObject();
        ngui.create_sprite(item_guage_spr, "item_guage_spr", "pw_guide", pos, 1, Ngui_Lib.POS.CC);
        change_ObjectDepth(item_guage_spr, -1);

        // アイテム
        pos.x = -80 + item_x;
        item_spr = new GameObject();
        ngui.create_sprite(item_spr, "item_spr", "pw_item0", pos, 1, Ngui_Lib.POS.CC);
        change_ObjectDepth(item_spr, -1);

        // アイテム名前
        pos.x = 90 + item_x;
        pos.y = -40 + item_y;
        item_name_spr = new GameObject();
        ngui.create_sprite(item_name_spr, "item_name_spr", "pw_name_0", pos, 1, Ngui_Lib.POS.CC);
        change_ObjectDepth(item_name_spr, -1);

        // アイテムの名前及びレベルディスプレイ(枠のみ)
        pos.x = 90 + item_x;
        pos.y = -70 + item_y;
        item_level_spr = new GameObject();
        ngui.create_sprite(item_level_spr, "item_level_spr", "disp_level_0", pos, 1, Ngui_Lib.POS.CC);
        change_ObjectDepth(item_level_spr, -1);


        // サブウェポンカラム
        pos.y = -110 + item_y;

        // サブウェポンスキル[][] = [thanFunk][加算する値],[スキル記号][+][残魂][1%=のため100で割る][百の位][十の位][一の位]
        for (int i = 0; i < 3; i++)
        {
            sub_weapon_skill_spr[i, 0] = new GameObject();
            pos.x = -50;
            ngui.create_sprite(sub_weapon_skill_spr[i, 0], "sub_weapon_skill_spr" + i, "skill_name" + i, pos, 1, Ngui_Lib.POS.CC);

            // x is reset for each row, so the three digits land at 50, 74 and 98 and the name sits
            // at -50.
            pos.x = 50;
            for (int j = 1; j < 4; j++)
            {
                sub_weapon_skill_spr[i, j] = new GameObject();
                ngui.create_sprite(sub_weapon_skill_spr[i, j], "sub_weapon_skill_spr" + i, "num_0", pos, 1, Ngui_Lib.POS.CC);
                pos.x += 24;
            }
            pos.y -= 28;
        }
        // Must run after the grid above exists, since it indexes every cell.
        Set_SkillParam();


        // ブレード画面//////////////////////////////////////////////////////////////////////////////////
        item_x = -90;
        item_y = -25;

        // カテゴリプレート
        pos.x = 0;
        pos.y = item_y;
        plate_category[1] = new GameObject();
        ngui.create_sprite(plate_category[1], "plate_category1", "plate_category1", pos, 1, Ngui_Lib.POS.CC);

        // レベルディスプレイ

        pos.x = 0;
        pos.y = -34 + item_y;
        blade_level_spr = new GameObject();
        ngui.create_sprite(blade_level_spr, "blade_level_spr", "disp_level_0", pos, 1, Ngui_Lib.POS.CC);

        // ディスプレイアイコン
        pos.x = -168;
        pos.y = -34f + item_y;
        blade_icon_spr = new GameObject();
        ngui.create_sprite(blade_icon_spr, "blade_icon_spr", "blade_lv0", pos, 1, Ngui_Lib.POS.CC);


        // シールド画面//////////////////////////////////////////////////////////////////////////////////
        item_x = -90;
        item_y = -106;

        // カテゴリプレート
        pos.x = 0;
        pos.y = item_y;
        plate_category[2] = new GameObject();
        ngui.create_sprite(plate_category[2], "plate_category2", "plate_category2", pos, 1, Ngui_Lib.POS.CC);


        // ディスプレイアイコン【最初の2文字固定】
        string[] spritename = new string[] { "num_lv_0", "num_lv_5", "num_lv_slash", "num_lv_1", "num_lv_0" };
        pos.x = -80;
        pos.y = -34 + item_y;
        for (int i = 0; i < 5; i++)
        {
            shield_num_spr[i] = new GameObject();

            ngui.create_sprite(shield_num_spr[i], "shield_num_spr" + i, spritename[i], pos, 1, Ngui_Lib.POS.CC);
            // The five parts land at x -80, -46, -12, 22 and 56.
            pos.x += 34;
        }

        // Replaces the placeholder sprite names with real values before the first frame.
        change_subweapon_powerup_gauge();
    }


    void set_score(int table_index, int score_now, int score_next)
    {
    }


    // サブ武装のパワーアップゲージ変更
    void change_subweapon_powerup_gauge()
    {

        UISprite sprite;

        int scroll = 0;


        int shield_cnt;

        // Refreshing the sub-weapon here means every caller of this method also updates the skill
        // rows, including the refresh after a dialog.
        Set_SkillParam();

        // ブレードの取得と設定するスプライト名の変更
        scroll = PlayerData.GetInstance().Get(49);
        // Values above 4 display as level 0, so only names ending in 0 to 4 are needed for
        // "disp_level_" and "blade_lv".
        if (scroll > 4)
        {
            scroll = 0;
        }
        sprite = (UISprite)blade_level_spr.GetComponent("UISprite");
        sprite.spriteName = "disp_level_" + scroll;
        sprite = (UISprite)blade_icon_spr.GetComponent("UISprite");
        sprite.spriteName = "blade_lv" + scroll;

        // シールドの取得と設定するスプライト名の変更
        shield_cnt = GameManager.GetPlyerLife();
        // Clamped so two digits are enough: 123 shows as 9 and 9, and 7 shows as 0 and 7.
        if (shield_cnt >= 99)
        {
            shield_cnt = 99;
        }

        // The maximum shown is the starting life plus the LIFE_UP count, clamped to two digits the
        // same way.
        scroll = GameManager.PLAYER_LIFE_INIT + PlayerData.GetInstance().Get((int)PlayerData.TYPE.LIFE_UP);
        if (scroll >= 99)
        {
            scroll = 99;
        }

        sprite = (UISprite)shield_num_spr[0].GetComponent("UISprite");
        sprite.spriteName = "num_lv_" + (shield_cnt / 10);

        sprite = (UISprite)shield_num_spr[1].GetComponent("UISprite");
        sprite.spriteName = "num_lv_" + (shield_cnt % 10);

        sprite = (UISprite)shield_num_spr[3].GetComponent("UISprite");
        sprite.spriteName = "num_lv_" + (scroll / 10);

        sprite = (UISprite)shield_num_spr[4].GetComponent("UISprite");
        sprite.spriteName = "num_lv_" + (scroll % 10);
    }

    public bool GetStatus()
    {
        return status;
    }

    //オブジェクト表示
    void disp_ObjectParts(bool flg)
    {
        title_plate_spr.SetActiveRecursively(flg);
        back_button_spr.SetActiveRecursively(flg);
        shop_spr.SetActiveRecursively(flg);
        item_guage_spr.SetActiveRecursively(flg);
        item_spr.SetActiveRecursively(flg);
        item_name_spr.SetActiveRecursively(flg);
        bg_plate.SetActiveRecursively(flg);
        for (int i = 0; i < 3; i++)
        {
            plate_category[i].SetActiveRecursively(flg);
        }
        item_level_spr.SetActiveRecursively(flg);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                sub_weapon_skill_spr[i, j].SetActiveRecursively(flg);
            }
        }

        blade_icon_spr.SetActiveRecursively(flg);
        blade_level_spr.SetActiveRecursively(flg);

        for (int i = 0; i < 5; i++)
        {
            shield_num_spr[i].SetActiveRecursively(flg);
        }

        // Data is refreshed after showing, so reopening after the shop reflects any purchases and
        // Set_SkillParam hides again the skill rows that the weapon does not fill.
        if (flg == true)
        {
            change_subweapon_powerup_gauge();
        }
    }

    /// <summary>
    /// Parts are deactivated before being destroyed, then the window pieces, the atlas object and
    /// this screen's Ngui_Lib go too. The fields keep referring to destroyed objects afterwards.
    /// </summary>
    void DeleteObject()
    {
        //オブジェクトのon/offを切り替え
        title_plate_spr.SetActiveRecursively(false);
        back_button_spr.SetActiveRecursively(false);
        shop_spr.SetActiveRecursively(false);
        item_guage_spr.SetActiveRecursively(false);
        item_spr.SetActiveRecursively(false);
        item_name_spr.SetActiveRecursively(false);
        bg_plate.SetActiveRecursively(false);
        for (int i = 0; i < 3; i++)
        {
            plate_category[i].SetActiveRecursively(false);
        }
        item_level_spr.SetActiveRecursively(false);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                sub_weapon_skill_spr[i, j].SetActiveRecursively(false);
            }
        }
        blade_icon_spr.SetActiveRecursively(false);
        blade_level_spr.SetActiveRecursively(false);
        for (int i = 0; i < 5; i++)
        {
            shield_num_spr[i].SetActiveRecursively(false);
        }

        Destroy(title_plate_spr);
        Destroy(back_button_spr);
        Destroy(shop_spr);
        Destroy(item_guage_spr);
        Destroy(item_spr);
        Destroy(item_name_spr);
        Destroy(bg_plate);
        for (int i = 0; i < 3; i++)
        {
            Destroy(plate_category[i]);
        }
        Destroy(item_level_spr);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                Destroy(sub_weapon_skill_spr[i, j]);
            }
        }
        Destroy(blade_icon_spr);
        Destroy(blade_level_spr);
        for (int i = 0; i < 5; i++)
        {
            Destroy(shield_num_spr[i]);
        }
        for (int i = 0; i < 3; i++)
        {
            Destroy(window_spr[i]);
        }

        ngui.delete_AtlasObj();

        Destroy(ngui);			// 今回作ったものを削除
    }

    // ボタン起動の有効無効トリガー切り替え
    void change_ButtonTrigger(bool flg)
    {
        // Only the back button's collider is switched; the shop button's collider stays as it is.
        Ngui_Lib.ChangeWidgetCollider(back_button_spr, flg);
    }

    // Update is called once per frame
    void Update()
    {
        //ダイアログ出現中は、表示戻して処理を抜ける
        if (GameManager.Get_DialogActivece() == true)
        {
            isDialogActive = true;
            // While the dialog flag is still set, parts are shown once the shop reports
            // destroy_flg, and hidden otherwise.
            ngui_shop shopscript = (ngui_shop)shop_obj.GetComponent("ngui_shop");
            if (shopscript.destroy_flg() == true)
            {
                disp_ObjectParts(true);
            }
            else
            {

                disp_ObjectParts(false);
            }

            return;
        }
        // This is the first frame without a dialog, so the parts are restored and the back button
        // is re-enabled.
        if (isDialogActive == true)
        {
            disp_ObjectParts(true);
            change_ButtonTrigger(true);
            isDialogActive = false;
        }

        Vector3 pos;
        pos = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            // Hits are resolved through the object named "Camera", and the result is compared by
            // object name.
            Ngui_Lib.HitRayAndObject_UpTrigger("Camera", pos);
            string objename = Ngui_Lib.HitRayAndObject_Result();
            if (objename == "shop_spr")
            {
                // Looking up an existing clone keeps a second click from spawning another shop
                // while one is open.
                GameObject obj = GameObject.Find("Interface_Shop_prefab(Clone)");
                if (obj == null)
                {
                    shop_obj = (GameObject)Instantiate(Resources.Load("material/prefab/Interface_Shop_prefab"));
                    MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
                    // The back button is disabled while the shop is open; the block that runs
                    // after the dialog closes re-enables it.
                    change_ButtonTrigger(false);

                }
            }
            else if (objename == "back_button_spr")
            {

                // キャンセル音を鳴らす
                MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
                DeleteObject();

                // Set after teardown so the owner polling GetStatus sees the screen as finished.
                status = true;
            }
        }
    }
}
