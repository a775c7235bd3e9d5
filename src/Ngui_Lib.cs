/*
 * Wraps NGUI setup for a Unity scene: it loads an atlas prefab, builds UISprite and UILabel
 * objects under named panels, and gives them unit box colliders. Sprites are placed either by
 * anchor corner or stretched to the screen. Input is resolved by converting a screen point through
 * a named camera and collecting collider names with a small overlap sphere; the last name found is
 * kept in a static string that callers read back through HitRayAndObject_Result. Textures come
 * either from Resources or from the "picture" and "bosscap" bundles through Stg2AbMan, with
 * Set_AB_Texture choosing a Japanese or other-language file per atlas. Only the atlas is per
 * instance; cameras, fonts, touch positions and the button animation atlas live in static fields,
 * so init must run before the multi-touch tests and init_uifont before create_uifont.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ngui_Lib : MonoBehaviour
{
    /// <summary>
    /// Each value picks the panel object that create_sprite parents the sprite to, and an offset
    /// that pushes the sprite's centre inward so its edge sits on that panel's anchor; CC uses
    /// "Panel" and CC_SHOP uses "Panel_Shop", both with no offset.
    /// </summary>
    public enum POS
    {
        CC,
        TL, TR, BL, BR,
        R, L, TOP, BTM,
        CC_SHOP,
    };

    /// <summary>
    /// Chooses which dimensions create_sprite_screen_ajust replaces with screen pixel sizes instead
    /// of the sprite's own atlas size.
    /// </summary>
    public enum AJUST
    {
        FULL,
        WIDTH,
        HEIGHT,
        TOP_WIDTH,
    };

    public const float BG_BLACK_ALPHA_RATIO = 0.65f; // Background Plane Alpha Ratio

    /// <summary>
    /// Set by init from the instantiated prefab; every sprite built by create_sprite and
    /// create_sprite_screen_ajust draws from this atlas, so init must come first.
    /// </summary>
    UIAtlas m_atlas = null;
    /// <summary>
    /// Shared output of the hit tests: cleared at the start of each test and left holding the last
    /// collider name found, or empty when nothing was hit.
    /// </summary>
    private static string m_result_string;

    /// <summary>
    /// Holds two screen positions, matching the two-touch limit of the multi-touch tests; it is
    /// allocated by init, so those static tests need an instance initialised first.
    /// </summary>
    private static Vector3[] m_mouse_pos;
    /// <summary>
    /// Count of touches recorded by the last multi-touch test. It is only written while touches
    /// exist, so on a frame without touches the previous count and positions are reused.
    /// </summary>
    private static int m_mouse_touch_cnt;
    GameObject m_atlas_obj;

    /// <summary>
    /// Static, so one camera is shared by all instances even though its accessors are instance
    /// methods.
    /// </summary>
    private static Camera gui_cam;

    /// <summary>
    /// Screen position of the last hit found by HitRayAndObject_MultiTouch_Down, returned by
    /// HitRayAndObject_getPos.
    /// </summary>
    public static Vector3 m_touch_pos;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public Camera getGuiCamera()
    {
        return gui_cam;
    }
    public void setGuiCamera(Camera cam)
    {
        gui_cam = cam;
    }

    /// <summary>
    /// Destroys the atlas clone made by init; m_atlas is not reset here, so sprites should not be
    /// created again until init runs.
    /// </summary>
    public void delete_AtlasObj()
    {
        Destroy(m_atlas_obj);//削除
    }

    public UIAtlas get_Atlas()
    {
        return m_atlas;
    }

    /// <summary>
    /// atlas_name is a Resources path to a prefab carrying a UIAtlas; each call makes a fresh
    /// clone, so calling twice without delete_AtlasObj leaves the earlier clone in the scene.
    /// </summary>
    public void init(string atlas_name)
    {
        m_atlas_obj = (GameObject)Instantiate(Resources.Load( atlas_name, typeof(GameObject)));

        m_atlas = (UIAtlas)m_atlas_obj.GetComponent("UIAtlas");

        m_mouse_pos = new Vector3[2];
    }

    /// <summary>
    /// Swaps the texture inside the atlas's existing material rather than making a new one, so
    /// every sprite using this atlas shows the new boss capture at once; texture_no 7 loads
    /// "Boss0007".
    /// </summary>
    public void change_texture(int texture_no)
    {
        Material mat = m_atlas.spriteMaterial;
        Texture tex = Set_AB_BossCap( texture_no );
        mat.SetTexture("_MainTex", tex);
    }

    public static void change_texture(UIAtlas atlas, Texture tex)
    {
        // A new material per call keeps this atlas from sharing its material with others; offset
        // zero and scale one show the whole texture.
        Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));

        mat.SetTexture("_MainTex", tex);
        mat.SetTextureOffset("_MainTex", new Vector2(0, 0));
        mat.SetTextureScale("_MainTex", new Vector2(1, 1));
        atlas.spriteMaterial = mat;
    }

    public static void change_texture(UIAtlas atlas, string fname)
    {
        // fname is a Resources path; unlike the overload above, only the texture is set, and
        // offset and scale keep the new material's defaults.
        Texture tex = (Texture)Resources.Load(fname);

        Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));

        mat.SetTexture("_MainTex", tex);
        atlas.spriteMaterial = mat;
    }

    // Without a depth the sprite lies at 0, the depth the screens give their window and banner
    // backgrounds.
    public void create_sprite(GameObject obj, string name, string spr_name, Vector3 vec, POS type) { create_sprite(obj, name, spr_name, vec, 0, type); }

    /// <summary>
    /// The sprite's pixel size from the atlas becomes its localScale, and type picks the parent
    /// panel and a half-size offset added to vec. For TL with a 100 by 40 sprite and vec (10,-5),
    /// ad is (50,-20) and the local position becomes (60,-25), so the top-left corner sits 10 right
    /// and 5 down from the panel anchor.
    /// </summary>
    public void create_sprite(GameObject obj, string name, string spr_name, Vector3 vec, Int32 depth, POS type = POS.CC )
    {
        UISprite spr;

        obj.name = name;
        obj.AddComponent<UISprite>();
        obj.layer = LayerMask.NameToLayer("GUI");
        spr = (UISprite)obj.GetComponent("UISprite");
        spr.atlas = m_atlas;
        spr.spriteName = spr_name;
        spr.depth = depth;

        Vector3 pos;
        Vector3 ad = new Vector3();
        // spr_name must exist in the atlas, since its outer rectangle is read directly to size and
        // offset the sprite.
        float h = m_atlas.GetSprite(spr_name).outer.height;
        float w = m_atlas.GetSprite(spr_name).outer.width;

        switch ( type)
        {
            // Any value not listed falls through to centre placement under "Panel".
            default:
            case POS.CC:
                obj.transform.parent = GameObject.Find("Panel").transform;
                ad.x = 0;
                ad.y = 0;
                break;
            case POS.CC_SHOP:
                obj.transform.parent = GameObject.Find("Panel_Shop").transform;
                ad.x = 0;
                ad.y = 0;
                break;

            case POS.TL:
                obj.transform.parent = GameObject.Find("Panel_TL").transform;
                ad.x = w / 2;
                ad.y = -h / 2; 
                break;
            case POS.TR:
                obj.transform.parent = GameObject.Find("Panel_TR").transform;
                ad.x = -w / 2;
                ad.y = -h / 2;
                break;

            case POS.BL:
                obj.transform.parent = GameObject.Find("Panel_BL").transform;
                ad.x = w / 2;
                ad.y =  h / 2;
                break;
            case POS.BR:
                obj.transform.parent = GameObject.Find("Panel_BR").transform;
                ad.x = -w / 2;
                ad.y =  h / 2;
                break;

            case POS.R:
                obj.transform.parent = GameObject.Find("Panel_R").transform;;
                ad.x = -w / 2;
                ad.y = 0;
                break;
            case POS.L:
                obj.transform.parent = GameObject.Find("Panel_L").transform;
                ad.x =  w / 2;
                ad.y =  0;
                break;

            case POS.TOP:
                obj.transform.parent = GameObject.Find("Panel_TOP").transform;
                ad.x = 0;
                ad.y = -h / 2;
                break;
            case POS.BTM:
                obj.transform.parent = GameObject.Find("Panel_BTM").transform;
                ad.x = 0;
                ad.y =  h / 2;
                break;
        }

        // The parent is already assigned, so the scale and local position set next are both
        // measured in the panel's space.
        obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        // A unit BoxCollider from AddWidgetCollider scales with this transform and so covers w by
        // h pixels.
        obj.transform.localScale = new Vector3(w, h, 0);
        pos = new Vector3( vec.x + ad.x, vec.y + ad.y , 0);
        obj.transform.localPosition = pos;
    }
        
    /// <summary>
    /// Builds a sprite under "Panel" like create_sprite, but with no anchor offset, stretching it
    /// to the screen according to type. With a 64 by 32 sprite on a 1280 by 720 screen, FULL gives
    /// scale (1280,720), WIDTH gives (1280,32), HEIGHT gives (64,720), and TOP_WIDTH moves it under
    /// "Panel_TOP" with scale (2560,33.6).
    /// </summary>
    public void create_sprite_screen_ajust(GameObject obj, string name, string spr_name, Vector3 vec, int depth, AJUST type)
    {
        UISprite spr;
        // Becomes the sprite's local z: zero except for TOP_WIDTH, which sets it to 1.
        float HitSlop = 0.0f;

        obj.name = name;
        obj.AddComponent<UISprite>();
        obj.layer = LayerMask.NameToLayer("GUI");
        spr = (UISprite)obj.GetComponent("UISprite");
        spr.atlas = m_atlas;
        spr.spriteName = spr_name;
        spr.depth = depth;

        Vector3 pos;
        float h = m_atlas.GetSprite(spr_name).outer.height;
        float w = m_atlas.GetSprite(spr_name).outer.width;

        pos.x = 0;
        pos.y = 0;

        obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        obj.transform.parent = GameObject.Find("Panel").transform;

        switch ( type)
        {
            default:
            case AJUST.FULL:
                w = Screen.width;
                h = Screen.height;
                break;
            case AJUST.WIDTH:
                w = Screen.width;
                break;
            case AJUST.HEIGHT:
                h = Screen.height;
                break;

            case AJUST.TOP_WIDTH:
                h *= (float)1.05;
                w = Screen.width * 2;
                obj.transform.parent = GameObject.Find("Panel_TOP").transform;
                HitSlop  = 1f;
                break;
        }

        obj.transform.localScale = new Vector3(w, h, 0);
        // vec is used unchanged, so the sprite's centre sits at vec; for FULL, vec (0,0) centres a
        // screen-sized sprite on the panel.
        pos = new Vector3( vec.x, vec.y , HitSlop);
        obj.transform.localPosition = pos;
    }

    /// <summary>
    /// Ensures obj has a trigger box of unit size at the local origin, replacing any collider of
    /// another type. Widget sprites carry their pixel size in localScale, so the unit box spans the
    /// sprite. Returns null for a null object.
    /// </summary>
    public static BoxCollider AddWidgetCollider (GameObject obj)
    {
        if (obj == null) 
        {
            return null;
        }

        Collider col    = obj.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        if (box == null)
        {
            if (col != null)
            {
                // Destroy is deferred to the end of the frame while playing, whereas in the editor
                // outside play mode only DestroyImmediate removes the component.
                if (Application.isPlaying)
                {
                    Destroy(col);
                }
                else
                {
                    DestroyImmediate(col);
                }
            }
            box = obj.AddComponent<BoxCollider>();
        }

        box.center = new Vector3(0,0,0);
        box.size = new Vector3(1, 1, 1);

        box.isTrigger = true;

        return box;
    }

    /// <summary>
    /// Expects a BoxCollider already on obj. The size is set on all three axes in local units, so 1
    /// covers the sprite and 1.5 enlarges the touch area by half. The trigger state is left as it
    /// was.
    /// </summary>
    public static void Change_WidgetColliderSize (GameObject obj ,  float  size  )
    {
        if (obj == null) 
        {
            return;
        }

        Collider col    = obj.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        box.size = new Vector3(size, size, size);
    }
    /// <summary>
    /// Same as Change_WidgetColliderSize, but it also sets the box back to a trigger.
    /// </summary>
    public static void ChangeWidgetColliderSize (GameObject obj ,  float  size  )
    {
        if (obj == null) 
        {
            return;
        }

        Collider col    = obj.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        box.size = new Vector3(size, size, size);
        box.isTrigger = true;
    }

    //== Two Button State Machine Collider Change ( start & continue )
    public static void ChangeWidgetCollider( GameObject obj, bool flg )
    {
        if(  obj == null )
        {
            return;
        }

        Collider col    = obj.GetComponent<Collider>();

        if( col == null){
            return;
        }

        // Objects given colliders by AddWidgetCollider carry a BoxCollider, which this cast
        // expects.
        BoxCollider box = col as BoxCollider;

        // Disabling the box removes the widget from the overlap-sphere hit tests without
        // deactivating it, so it stays visible.
        box.enabled = flg;
    }


    /// <summary>
    /// Writes score into game_obj as digit sprites named "num_" plus the digit, most significant
    /// first, using the last digit entries of the powers-of-ten table. With score 1234 and digit 4,
    /// base_digit is 3, the divisors are 1000, 100, 10 and 1, and the four objects get num_1,
    /// num_2, num_3 and num_4. With digit 6, the same score gives num_0, num_0, num_1, num_2,
    /// num_3, num_4. digit is expected in 1 to 7, and 0 writes nothing.
    /// </summary>
    public void draw_num(int score, int digit, GameObject[] game_obj)
    {
        int i;

        UISprite spr;
        int ans;
        int d = score;
        int max_digit;
        int base_digit = 0;
        float x = 0;
        float y = 0;

        int[] tbl = { 1000000, 100000, 10000, 1000, 100, 10, 1 };

        i = 0;
        base_digit = 7 - digit;
        max_digit = 0;

        for (i = base_digit ; i < 7; i++)
        {
            ans = d / tbl[i];
            // Keeps only the remainder, so the next, smaller divisor yields the next digit.
            d %= tbl[i];
            spr = (UISprite)game_obj[max_digit].GetComponent("UISprite");
            spr.spriteName = "num_" + ans;
            max_digit++;
        }
    }

    /// <summary>
    /// Shifts the right, top-left and top-right anchors horizontally by a twentieth of x in
    /// relative units and resets their vertical offset; an x of 2 gives a relative offset of 0.1.
    /// All three anchor objects must exist in the scene.
    /// </summary>
    public static void scroll_ngui_parts( float x )
    {
        UIAnchor anc;

        float div=0.05f;

        GameObject obj = GameObject.Find("Anchor_R");
        anc = obj.GetComponent<UIAnchor>();
        anc.relativeOffset.x = x * div;
        anc.relativeOffset.y = 0;

        obj = GameObject.Find("Anchor_TL");
        anc = obj.GetComponent<UIAnchor>();
        anc.relativeOffset.x = x * div;
        anc.relativeOffset.y = 0;

        obj = GameObject.Find("Anchor_TR");
        anc = obj.GetComponent<UIAnchor>();
        anc.relativeOffset.x = x * div;
        anc.relativeOffset.y = 0;
    }
        
    public static void HitRayAndObject_ResultClear ()
    {
        m_result_string = string.Empty;
    }
    public static string HitRayAndObject_Result ()
    {
        return m_result_string;
    }

    /// <summary>
    /// Reports a hit for a single touch or a left click this frame by asking
    /// _CYBERIA.GUIRayHitObjName for the object under Input.mousePosition. An empty name means no
    /// hit, and the name stays readable through HitRayAndObject_Result.
    /// </summary>
    public static bool HitRayAndObject(string cam_name)
    {
        int num;
        bool ret = false;

        RaycastHit hitInfo;
        GameObject hitObject = null;

        GameObject cam_obj = GameObject.Find(cam_name);
        Camera cam = cam_obj.GetComponent<Camera>();

        m_result_string = string.Empty;

        // A touchCount of exactly 1 admits single touches only; with two fingers down, only the
        // mouse-button test can pass.
        if (Input.touchCount == 1 || Input.GetMouseButtonDown(0))
		{
            m_result_string = _CYBERIA.GUIRayHitObjName(cam_name,Input.mousePosition);
            ret = (m_result_string != string.Empty);
        }
        return ret;
    }

    /// <summary>
    /// Converts touch_pos through the named camera to a world point and collects every collider
    /// within 0.05 units. When several overlap, the name of the last one returned is kept. The z of
    /// touch_pos sets how far from the camera the point is taken.
    /// </summary>
    public static bool HitRayAndObject(string cam_name,Vector3 touch_pos)
    {
        int num;
        bool ret = false;

        RaycastHit hitInfo;
        GameObject hitObject = null;

        GameObject cam_obj = GameObject.Find(cam_name);
        Camera cam = cam_obj.GetComponent<Camera>();

        m_result_string = string.Empty;

        if (Input.touchCount == 1 || Input.GetMouseButtonDown(0))
        {
			Vector3 scr_pos =  cam.ScreenToWorldPoint( touch_pos );

            foreach (var hitCollider in Physics.OverlapSphere(scr_pos, 0.05f ))
            {
                m_result_string = hitCollider.name;
                ret = true;
            }
            return ret;
        }
        return ret;
    }

    public static Vector3 HitRayAndObject_getPos()
    {
        return m_touch_pos;
    }

    /// <summary>
    /// Tests up to two touch positions while a left or right mouse button is held, keeping the name
    /// and screen position of the last hit. m_mouse_pos must have been allocated by init.
    /// </summary>
    public static bool HitRayAndObject_MultiTouch_Down(string cam_name)
    {
        int i;

        bool ret = false;
        RaycastHit hitInfo;
        GameObject hitObject = null;

        GameObject cam_obj = GameObject.Find(cam_name);
        Camera cam = cam_obj.GetComponent<Camera>();

        m_result_string = string.Empty;

        Vector3 scr_pos;

        // Copies touches 0 and 1 and stops after the second, matching the two-slot array; a third
        // finger is ignored.
        for (i=0;i<Input.touchCount;i++)
        {
            m_mouse_pos[i] = Input.touches[i].position;
            m_mouse_touch_cnt = i+1;

            if ( i>=1 )
            {
                break;
            }
        }

        // Held buttons are checked, so this reports a hit on every frame the press continues, not
        // just the first.
        if ( Input.GetMouseButton(0) || Input.GetMouseButton(1) )
        {
            for (i=0;i<m_mouse_touch_cnt;i++)
            {
                Vector3 pos = m_mouse_pos[i];
                scr_pos = cam.ScreenToWorldPoint( pos );
    
                foreach (var hitCollider in Physics.OverlapSphere(scr_pos, 0.05f ))
                {
                    m_result_string = hitCollider.name;
                    m_touch_pos     = pos;
                    ret = true;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Same two-touch scan as HitRayAndObject_MultiTouch_Down, but it fires only on the frame a
    /// left or right button is released, and it does not update m_touch_pos.
    /// </summary>
    public static bool HitRayAndObject_MultiTouch(string cam_name)
    {
        int i;

        bool ret = false;
        RaycastHit hitInfo;
        GameObject hitObject = null;

        GameObject cam_obj = GameObject.Find(cam_name);
        Camera cam = cam_obj.GetComponent<Camera>();

        m_result_string = string.Empty;

        Vector3 scr_pos;

        for (i=0;i<Input.touchCount;i++)
        {
            m_mouse_pos[i] = Input.touches[i].position;
            m_mouse_touch_cnt = i+1;

            if ( i>=1 )
            {
                break;
            }
        }

        if ( Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            for (i=0;i<m_mouse_touch_cnt;i++)
            {
                Vector3 pos = m_mouse_pos[i];
                scr_pos = cam.ScreenToWorldPoint( pos );
    
                foreach (var hitCollider in Physics.OverlapSphere(scr_pos, 0.05f ))
                {
                    m_result_string = hitCollider.name;
                    ret = true;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Tests pos with no input check at all, so the caller decides when a release happened, for
    /// example by passing the position returned by HitRayAndObject_getPos.
    /// </summary>
    public static bool  HitRayAndObject_UpTrigger( string cam_name,Vector3 pos )
    {
        bool ret = false;

        RaycastHit hitInfo;
        GameObject hitObject = null;

        GameObject cam_obj = GameObject.Find(cam_name);
        Camera cam = cam_obj.GetComponent<Camera>();

        m_result_string = string.Empty;
        Vector3 scr_pos =  cam.ScreenToWorldPoint( pos);

        foreach (var hitCollider in Physics.OverlapSphere(scr_pos, 0.05f ))
        {
            m_result_string = hitCollider.name;
            ret = true;
        }
        return ret;
    }

    // Active && BoxCollider
    public static void sprite_BoxCollider_Active( string parent_name, bool flg)
    {
        // Acts on the direct children of the named object only, so grandchildren are untouched;
        // inactive children are skipped, so their collider state stays as it was.
        GameObject parent_obj = GameObject.Find( parent_name );

        int child_cnt = parent_obj.transform.childCount;

        for (int i = 0; i < child_cnt; i++)
        {
            GameObject obj = parent_obj.transform.GetChild(i).gameObject;

            if (obj.active == false )
            {
                continue;
            }

            Collider col    = obj.GetComponent<Collider>();

            if( col){
                BoxCollider box = col as BoxCollider;
                box.enabled = flg;
            }
        }
    }

    // UISprite Color
    public static void change_color(GameObject obj, Color color)
    {
        UIWidget spr;

        spr = (UISprite)obj.GetComponent("UIWidget");
        spr.color = color;
    }

    // UISprite Color Alpha
    public static void change_color_alpha(GameObject obj, float alpha)
    {
        UIWidget spr;
        spr = (UISprite)obj.GetComponent("UIWidget");

        // Only alpha is replaced, so the widget's RGB tint survives.
        Color col = spr.color;
        col.a = alpha;
        spr.color = col;
    }

    /// <summary>
    /// Returns the first iLength characters, or the whole string when it is shorter: "ABCDE" with 2
    /// gives "AB", and with 9 gives "ABCDE".
    /// </summary>
    public static string Str_Left(string stTarget, int iLength)
    {
        if (iLength <= stTarget.Length) 
        {
            return stTarget.Substring(0, iLength);
        }
        return stTarget;
    }
    /// <summary>
    /// Returns the last iLength characters on the same terms: "ABCDE" with 2 gives "DE".
    /// </summary>
    public static string Str_Right(string stTarget, int iLength)
    {
        if (iLength <= stTarget.Length) 
        {
            return stTarget.Substring(stTarget.Length - iLength);
        }
        return stTarget;
    }

    //==========
    public static Camera GetCamera(string cam_name )
    {
        // The named object must exist and carry a Camera.
        GameObject cam_obj = GameObject.Find(cam_name);
        Camera cam = cam_obj.GetComponent<Camera>();

        return cam;
    }
    
    //==========
    // UIFONT TEXT
    private static GameObject font_obj;
    /// <summary>
    /// Font component from the prefab clone made by init_uifont; labels built before that call get
    /// no font.
    /// </summary>
    private static UIFont font_script;
    private static bool sIsLoad;

    /// <summary>
    /// Each call clones the font prefab again, and the previous clone stays in the scene unless
    /// delete_uifont destroyed it.
    /// </summary>
    public static void init_uifont()
    {
        GameObject obj = (GameObject)Resources.Load("material/font/font_prefab", typeof(GameObject));
        font_obj = (GameObject)Instantiate(obj);

        font_script = (UIFont)font_obj.GetComponent( "UIFont" );
    }
    public static void delete_uifont()
    {
        Destroy( font_obj );//削除
    }

    /// <summary>
    /// Adds a UILabel under "Panel", with its glyph size carried by a localScale of 20 on x and y,
    /// using the shared font from init_uifont.
    /// </summary>
    public static void create_uifont(GameObject text_obj, string name, string text, Vector3 vec, Int32 depth)
    {
        text_obj.name = name;
        text_obj.AddComponent<UILabel>();
        text_obj.layer = LayerMask.NameToLayer("GUI");
        text_obj.transform.parent = GameObject.Find("Panel").transform;
        text_obj.transform.localScale = new Vector3( 20, 20, 1 );

        UILabel label = (UILabel)text_obj.GetComponent("UILabel");
        label.font = font_script;
        label.text = text;
    }

    /// <summary>
    /// Same as the overload above, but the parent is the named object, which must exist.
    /// </summary>
    public static void create_uifont(GameObject text_obj, string name, string text, Vector3 vec, Int32 depth, string parent_name)
    {
        text_obj.name = name;
        text_obj.AddComponent<UILabel>();
        text_obj.layer = LayerMask.NameToLayer("GUI");
        text_obj.transform.parent = GameObject.Find(parent_name).transform;
        text_obj.transform.localScale = new Vector3( 20, 20, 1 );

        UILabel label = (UILabel)text_obj.GetComponent("UILabel");
        label.font = font_script;
        label.text = text;
    }

    public static void setText(GameObject text_obj, string text)
    {
        UILabel label = (UILabel)text_obj.GetComponent("UILabel");
        label.text = text;
    }

    /// <summary>
    /// Sets only the local z and keeps x and y; this is the same axis that
    /// create_sprite_screen_ajust sets to 1 for TOP_WIDTH sprites.
    /// </summary>
    public static void change_ObjectDepth(GameObject obj, float depth)
    {
        Vector3 depth3 = obj.transform.localPosition; 
        depth3.z = depth;
        obj.transform.localPosition = depth3;
    }

    //==========
    // ASSET BUNDLE PICTURE LOAD
    //==========
    static string ab_name = "picture";
    /// <summary>
    /// Separate bundle holding boss capture textures, read only by Set_AB_BossCap; the other Set_AB
    /// loaders read from ab_name.
    /// </summary>
    static string ab_bosscap_name = "bosscap";


	public static void Load_AssetBundle()
    {
    }


    /// <summary>
    /// Looks up atlas_name in a table whose columns give the atlas key, the name of its
    /// instantiated clone, the Japanese texture path, the other-language path and an optional
    /// background object. It builds a fresh material from the chosen texture and puts it on the
    /// clone's UIAtlas. Outside the "play" scene it also refreshes the named background.
    /// </summary>
    public static void Set_AB_Texture( string atlas_name )
    {
        int i = 0;
        int ans = -1;

        Debug.Log( "atlas_name=" + atlas_name);

        string[,] set_texture =
        {
            { "title_atlas",        "title_atlas(Clone)",           
              "/material/ab_picture/title_info",                    "/material/ab_picture/title_info_en",
              "Plane" },

            { "credit_atlas",       "credit_atlas(Clone)",          
              "/material/ab_picture/Credit_info",            "/material/ab_picture/Credit_info", 
              "Plane" },

            { "soundroom_atlas",    "soundroom_atlas(Clone)",       
              "/material/ab_picture/soundroom_info",                 "/material/ab_picture/soundroom_info", 
              "Plane" },

            { "tutorial_mat",       "tutorial_mat(Clone)",          
              "/material/ab_picture/tutorial_info",                 "/material/ab_picture/tutorial_info", 
              ""      },

            { "StageSelect_atlus",  "StageSelect_atlus(Clone)",     
              "/material/ab_picture/StageSelect",                   "/material/ab_picture/StageSelect", 
              "Plane" },

            { "ranking_atlas",      "ranking_atlas(Clone)",         
              "/material/ab_picture/ranking_info",                  "/material/ab_picture/ranking_info",               
              "Plane" },

            { "equipment_atlas",    "equipment_atlas(Clone)",       "/material/ab_picture/Equipment_info",                
              "/material/ab_picture/Equipment_info_en", "BgPlane" },

            { "gameinfo_atlas",     "gameinfo_atlas(Clone)",        
              "/material/ab_picture/game_info",                     "/material/ab_picture/game_info", 
              ""      },

            { "continue_atlas",     "continue_atlas(Clone)",        
              "/material/ab_picture/continue_info",                 "/material/ab_picture/continue_info_en", 
              ""      },

            { "shop_atlas",         "shop_atlas(Clone)",            
              "/material/ab_picture/shop_info",                     "/material/ab_picture/shop_info_en", 
              ""      },

            { "status_atlas",       "status_atlas(Clone)",          
              "/material/ab_picture/Status_info",                   "/material/ab_picture/Status_info", 
              ""      },

            { "result_atlas",       "result_atlas(Clone)",          
              "/material/ab_picture/Result_info",                   "/material/ab_picture/Result_info_en", 
              ""      },

            { "result2_info",       "result2_info(Clone)",          
              "/material/ab_picture/Result2_info",                  "/material/ab_picture/Result2_info_en", 
              ""      },

            { "facebook_atlas",     "facebook_atlas(Clone)",        
              "/material/ab_picture/facebook_info",                 "/material/ab_picture/facebook_info_en", 
              ""      },

            { "result2_info",       "result2_info(Clone)",          
              "/material/ab_picture/Result2_info",                  "/material/ab_picture/Result2_info_en", 
              ""      },
            { "gacha_atlas",        "gacha_atlas(Clone)",           
			  "/material/ab_picture/gacha_info",                    "/material/ab_picture/gacha_info", 
			  ""      },
            { "","","",null,null}
        };

        ans = -1;
        i = 0;

        // The search stops at the row whose key is empty, and the first matching row wins, so the
        // repeated result2_info row is never reached.
        for(i=0;i<100;i++)
        {
            if( set_texture[i,0] == "" ) break;

            if( atlas_name == set_texture[i,0])
            {
                ans = i;
                break;
            }
        }

        // Unknown names are logged and leave the atlas unchanged.
        if( ans == -1 )
        {
            Debug.Log("Set_AssetBundle Not Found Atlas === " + atlas_name);
            return;
        }

        Debug.Log("<color=red>** USE_ASSET_BUNDLE atlas reference **</color>");
        
        // The picture bundle must be present in AssetBundleManager, otherwise the method logs and
        // returns; the texture itself is fetched through Stg2AbMan below.
        var picture = AssetBundleManager.Get(ab_name);
        if (picture == null)
        {
            Debug.Log("NotFound " + ab_name + " ::: " + atlas_name);
            return;
        }

        string fname = string.Empty;
        if( PlayerData.flg_LanguageJapanese)
        {
            fname = set_texture[ans,2]; //==== PlayerDataの言語ステータスを確認して設定する

        }else{
            fname = set_texture[ans,3]; //==== PlayerDataの言語ステータスを確認して設定する
        }

        // Strips the leading slash, turning "/material/ab_picture/title_info" into
        // "material/ab_picture/title_info".
        fname = fname.Remove(0,1); // ファイル名

        
        Texture tex =(Texture)MonoSingleton<Stg2AbMan>.instance.Get( ab_name , fname );
        
        Debug.Log("FNAME ["+fname+"]"+ tex);

        Color col = new Color(  1.0f, 1.0f, 1.0f, 1.0f );

        Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
        mat.name = set_texture[ans,0] + "_mat";
        mat.SetTexture("_MainTex", tex);
        mat.SetColor("_Color", col );

        // Instantiate appends "(Clone)" to an object's name, which is why column 1 carries that
        // suffix; the clone must already exist in the scene.
        GameObject obj = GameObject.Find( set_texture[ans,1] );
        UIAtlas atlas = (UIAtlas)obj.GetComponent("UIAtlas");

        // UIAtlasのmaterialを変更する（material.shaderにすると反映されない）
        atlas.spriteMaterial = mat;


        // The comparison is lower-cased, so scenes named "Play" or "PLAY" also skip the
        // background.
        if (SceneManager.GetActiveScene().name.ToLower() != "play")
        {
            // Rows with an empty fifth column have no background object.
            if( set_texture[ans,4] != "" )
            {
                Set_AB_BackGround( set_texture[ans,4] );
            }
        }
    }

    /// <summary>
    /// Loads the title_bg texture whatever obj_name is, and writes it into the first material of
    /// the named object's MeshRenderer. Reading materials gives that renderer its own material
    /// copies, so other objects sharing the material are unaffected.
    /// </summary>
    public static void Set_AB_BackGround( string obj_name )
    {
        string fname = "/material/ab_picture/title_bg";

        Texture tex =(Texture)MonoSingleton<Stg2AbMan>.instance.Get( ab_name , fname );

        Color col = new Color(  1.0f, 1.0f, 1.0f, 1.0f );

        Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
        mat.name = "title_bg_mat";
        mat.SetTexture("_MainTex", tex);
        mat.SetColor("_Color", col );

        GameObject obj = GameObject.Find( obj_name ); 
        Debug.Log("obj_name:" + obj_name);
        MeshRenderer ren = obj.GetComponent<MeshRenderer>();
        ren.materials[0].SetTexture("_MainTex", tex );
    }

    /// <summary>
    /// Page 3 requests "tutorial_pic3" for Japanese and "tutorial_pic3_en" otherwise.
    /// </summary>
    public static Texture Set_AB_TutorialPage ( int page )
    {
        string fname;
        Texture tex;

        if( PlayerData.flg_LanguageJapanese )
        {
            fname = "/material/ab_picture/tutorial_pic" + page ;
        }else
        {
            fname = "/material/ab_picture/tutorial_pic" + page +"_en";
        }

        tex =(Texture)MonoSingleton<Stg2AbMan>.instance.Get( ab_name , fname );
        return tex;
    }


    /// <summary>
    /// タイトルシーンで動画を張り付ける
    /// </summary>
    public static Texture Set_AB_TitleMovie( string fname )
    {
        // fname is appended under the movie folder of the picture bundle, with no language suffix
        // added.
        string path;
        Texture tex;

        path = "/material/ab_picture/movie/" + fname;
        tex = (Texture)MonoSingleton<Stg2AbMan>.instance.Get(ab_name, path );
        return tex;
    }

	/// <summary>
	/// This loader and the three that follow differ only in name or subfolder, each prefixing the
	/// ab_picture path with no language suffix.
	/// </summary>
	public static Texture Set_AB_GamePlay_BackGround( string name )
    {
        string fname;

        fname = "/material/ab_picture/" + name;
        Texture tex =(Texture)MonoSingleton<Stg2AbMan>.instance.Get( ab_name , fname );
        return tex;
    }
    public static Texture Set_AB_PlanetPlate( string name )
    {
        string fname;

        fname = "/material/ab_picture/" + name;
        Texture tex = (Texture)MonoSingleton<Stg2AbMan>.instance.Get(ab_name, fname);
        return tex;
    }


    public static Texture Set_AB_StageSelectNumber( string name )
    {
        string fname;

        fname = "/material/ab_picture/" + name;
        Texture tex = (Texture)MonoSingleton<Stg2AbMan>.instance.Get(ab_name, fname);
        return tex;
    }

    public static Texture Set_AB_SwfPicture( string name )
    {
        string fname;

        fname = "/material/ab_picture/swf/" + name;
        Texture tex =(Texture)MonoSingleton<Stg2AbMan>.instance.Get( ab_name , fname );
        return tex;
    }
        
    public static Texture Set_AB_TutorialPicture( string name )
    {
        string fname;

        // The "_en" suffix is added for every language other than Japanese.
        if( !PlayerData .flg_LanguageJapanese )
        {name += "_en"; }

        fname = "/material/ab_picture/" + name;
        Texture tex =(Texture)MonoSingleton<Stg2AbMan>.instance.Get( ab_name , fname );
        Debug.Log(" ***  : "+ tex );
        return tex;
    }

    public static Texture Set_AB_BossCap(int no )
    {
        Texture tex;

        // D4 pads the number to at least four digits: 7 gives "Boss0007" and 12345 gives
        // "Boss12345".
        string name = string.Format("Boss{0:D4}", no);
        tex =(Texture)MonoSingleton<Stg2AbMan>.instance.Get( ab_bosscap_name, "/material/boss_cap/" + name );
        return tex;
    }

    //==========
    // BUTTON ANIMETION
    //==========
    private static GameObject m_btn_anim_obj;
    private static UIAtlas m_btn_anim_atlas;

    /// <summary>
    /// Loads and clones the button animation atlas on first use and returns the cached component
    /// afterwards. A destroyed clone compares equal to null in Unity, so it is rebuilt on the next
    /// call.
    /// </summary>
    public static UIAtlas Get_AnimAtlas()
    {
        if( m_btn_anim_atlas == null )
        {
            string fname = "material/button_anim_atlas";
            GameObject obj = (GameObject)Resources.Load( fname, typeof(GameObject));
            m_btn_anim_obj = (GameObject)Instantiate(obj);

            m_btn_anim_atlas = (UIAtlas)m_btn_anim_obj.GetComponent( "UIAtlas" );
        }
        return m_btn_anim_atlas;    
    }

    /// <summary>
    /// Each call creates a new GameObject carrying a BtnAnimetion and passes it the parent and
    /// type; the new object is not kept here.
    /// </summary>
    public static void Create_AnimButton( GameObject parent_obj, int type )
    {
        BtnAnimetion newScript;
        GameObject obj = new GameObject();
        newScript = obj.AddComponent<BtnAnimetion>();
        newScript.Set( obj, parent_obj, type );
    }

    public static void Create_AnimButton_ParentAtlas( GameObject parent_obj, int type )
    {
        BtnAnimetion newScript;
        GameObject obj = new GameObject();
        newScript = obj.AddComponent<BtnAnimetion>();
        newScript.Set_ParentAtlas( obj, parent_obj, type,0); //オフセット無し
    }

    public static void Create_AnimButton_ParentAtlasForTitleButton( GameObject parent_obj, GameObject parent_obj2, int type )
    {
        BtnAnimetion newScript;
        GameObject obj = new GameObject();
        newScript = obj.AddComponent<BtnAnimetion>();
        newScript.Set_ParentAtlasForTitleButton( obj, parent_obj, parent_obj2,type,0);
    }

    // サブメニューが開く速さに合わせる
    public static void Create_AnimButton_ParentAtlasDelay(GameObject parent_obj, int type)
    {
        BtnAnimetion newScript;
        GameObject obj = new GameObject();
        newScript = obj.AddComponent<BtnAnimetion>();
        newScript.Set_ParentAtlas(obj, parent_obj, type, 0); //オフセット無し
        // The delay is set after Set_ParentAtlas has run with offset 0.
        newScript.Set_Delay(1);
    }

    /// <summary>
    /// Passes offset_y through to Set_ParentAtlas; the two-argument overload behaves like this one
    /// with offset_y set to 0.
    /// </summary>
    public static void Create_AnimButton_ParentAtlas( GameObject parent_obj, int type, float offset_y )
    {
        BtnAnimetion newScript;
        GameObject obj = new GameObject();
        newScript = obj.AddComponent<BtnAnimetion>();
        newScript.Set_ParentAtlas( obj, parent_obj, type ,offset_y);
    }
}
