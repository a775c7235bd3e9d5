/*
 * Polls Unity's mouse and touch input once per frame and keeps the results in static arrays, so
 * any code can query press, hold, release, double-click, long-press and tap state. InitInput must
 * run first, since it allocates every array. Update then refreshes mouse state, then touch state,
 * then the one-finger drag that scrolls the view. Each update first copies the current times into
 * the last-frame arrays, so timing checks compare this frame with the earlier press.
 */
using UnityEngine;

public class MyInput {
    public const float TAP_INTERVAL = 0.3f;	//! ダブルタップの有効時間
    /// <summary>
    /// Taps measured less than this after the latest touch start are skipped, so the start frame
    /// itself (elapsed 0) never counts.
    /// </summary>
    private const float TAP_INVALID_TIME = 0.01f;
    private	const	int	touchIndex = 2;
    /// <summary>
    /// Per-button flags hold OPERATE_VALID (1) when active this frame and NOT_THING (-1) otherwise.
    /// </summary>
    private const int NOT_THING = -1;
    private const int OPERATE_VALID = 1;

	static int[] nowMouseClick;
	static int[] lastMouseClick;
	static int[] nowMousePush;
	static int[] nowMouseRelease;
	static float[] nowTimeClick;
	/// <summary>
	/// Copied from nowTimeClick at the start of each update, so on a press frame it still holds the
	/// previous press time.
	/// </summary>
	static float[] lastTimeClick;
    /// <summary>
    /// Pointer position on the update after a press, used as the origin for drag detection.
    /// </summary>
    static Vector2[] lastClickPos;
    /// <summary>
    /// Set once the pointer leaves the press origin by more than 0.1 in screen fractions, and
    /// cleared on the next press.
    /// </summary>
    static bool[] moved;
	static Vector2 mousePos;						//! マウスの位置
	
	static int touchCount;							//! タッチカウント
	static MyTouch[] touchData;
	static float[] nowTimeTouch;
    static float[] lastTimeTouch;
    /// <summary>
    /// Ends counted within TAP_INTERVAL of the latest touch start; reset only when a new sequence
    /// begins, so it persists after the finger lifts.
    /// </summary>
    static int[] tapCount;
    static bool[] isTap;                            //! タップ中フラグ

    static float touchSlideTime;
    /// <summary>
    /// 0 waits for the first touch to start; 1 follows it while any touch remains.
    /// </summary>
    static int touchSlideState;
    static Vector2 touchSlidePos;

    //! 正規化(0.0～1.0)した座標に変換する
    static Vector2 GetPosRate(Vector2 _sPos) {
        Vector2 pos = _sPos;
        // Drops the sign: on a 1000x800 screen an offset of (-120, 40) gives (0.12, 0.05).
        pos.x = Mathf.Abs(pos.x / Screen.width);
        pos.y = Mathf.Abs(pos.y / Screen.height);
        return pos;
    }

    //! 長押しの時間計測(戻りは押している時間)
    public static	float GetLongTapTime(int _btn)
    {
        //押していた
		if(nowMousePush[_btn] == 1 || nowMouseRelease[_btn] == 1)
        {
            //押して動かさずに離している
            if (nowMouseClick[_btn] == 1 || moved[_btn])
            {
                // Reads 0 on the press frame or after a drag; otherwise, while held or on release,
                // it is the seconds since the press, which lastTimeClick holds once a frame has
                // passed.
                return 0;
            }
            //離していた
            return Time.time - lastTimeClick[_btn];
        }

        return 0;
    }

    /*
     * 初期化
     */ 
	public static void InitInput()
	{
		// Three slots, one per mouse button index 0 to 2.
		nowMouseClick = new int[3];
		lastMouseClick = new int[3];
		nowMousePush  = new int[3];
		nowMouseRelease= new int[3];
		nowTimeClick  = new  float[3];
		lastTimeClick  = new  float[3];
        lastClickPos = new Vector2[3];
        moved = new bool[3];

		for(int i=0;i<3;i++)
		{
			nowMouseClick[i] = NOT_THING;
			lastMouseClick[i] = NOT_THING;
			nowMousePush[i] = NOT_THING;
			nowMouseRelease[i] = NOT_THING;
			nowTimeClick[i] = 0;
			lastTimeClick[i] = 0;
		}
	
		mousePos.x = mousePos.y = 0;
		
        touchCount = 0;
		// isTap starts false, so the first touch in each slot opens a new tap sequence.
		touchData = new MyTouch[touchIndex];
		nowTimeTouch = new float[touchIndex];
        lastTimeTouch = new float[touchIndex];
        tapCount = new int[touchIndex];
        isTap = new bool[touchIndex];
	}
	
    /*
     * 全更新
     */ 
	public static void Update()
	{
        // TouchSlide reads the touch data that UpdateTouch has just filled, so this order matters.
        UpdateMouse();
        UpdateTouch();

        TouchSlide();
    }

    /*
     * マウスの更新
     */ 
    static void UpdateMouse()
    {
        mousePos = Input.mousePosition;

        //直前クリック時の保存
        for (int i = 0; i < 3; i++)
        {
            // Runs on the update after a press, so the drag origin is the pointer position one
            // frame after the button went down.
            if (lastMouseClick[i] != OPERATE_VALID && nowMouseClick[i] == OPERATE_VALID)
            {
                lastClickPos[i] = mousePos;
            }
            lastTimeClick[i] = nowTimeClick[i];
            lastMouseClick[i] = nowMouseClick[i];
        }

        Vector2 posRate;
        for (int i = 0; i < 3; i++)
        {
            // Flags are rebuilt every frame, so each click and release is visible for one update
            // only.
            nowMouseClick[i] = NOT_THING;
            nowMousePush[i] = NOT_THING;
            nowMouseRelease[i] = NOT_THING;
            if (Input.GetMouseButtonDown(i))
            {
                nowMouseClick[i] = OPERATE_VALID;
                nowTimeClick[i] = Time.time;
                moved[i] = false;
            }
            if (Input.GetMouseButton(i))
            {
                nowMousePush[i] = OPERATE_VALID;

                if (!Input.GetMouseButtonDown(i))
                {
                    posRate = GetPosRate(lastClickPos[i] - mousePos);
                    // On a 1000x800 screen, an 80 px sideways drag gives 0.08 and is not a drag;
                    // 120 px gives 0.12 and sets moved.
                    if (posRate.magnitude > 0.1f)
                    {
                        moved[i] = true;
                    }
                }
            }
            if (Input.GetMouseButtonUp(i))
            {
                nowMouseRelease[i] = OPERATE_VALID;
            }
        }
    }

    /*
     * タッチの更新
     */ 
	static void UpdateTouch()
	{
		// Clamped so only the first touchIndex entries of Input.touches are read.
		touchCount = Input.touchCount;
		if(touchCount > touchIndex)
		{
			touchCount = touchIndex;
		}
        for(int i=0;i<touchIndex;i++)
		{
			// Slots are cleared each frame, so a slot without a current touch holds null.
			touchData[i] = null;
			lastTimeTouch[i]=nowTimeTouch[i];
        }
			
		for(int i=0;i<touchCount;i++)
		{
			// Slots follow the order of Input.touches, not finger ids.
			touchData[i] = new MyTouch();
			touchData[i].touch = Input.touches[i];

			if(touchData[i].touch.phase==TouchPhase.Began){
				nowTimeTouch[i] = Time.time;

				//前回指が離れていない(isTap == false)ならオフセットしない
				if(isTap[i] == false){
					// A new sequence sets the base time to now. Within a sequence, the copy above
					// moves the base to this start on the next update.
					lastTimeTouch[i] = nowTimeTouch[i];
					isTap[i] = true;
					tapCount[i] = 0;
				}

			}

        }

		for(int i=0;i<touchIndex;i++)
		{
			float tapTime = (Time.time - lastTimeTouch[i]);
			// Example: a touch starting at 1.00 and ending at 1.15 gives 0.15, under TAP_INTERVAL,
			// so tapCount becomes 1. Once 0.3 s pass with no new start, isTap clears and the next
			// start resets the count.
			if(tapTime < TAP_INVALID_TIME)
			{
                continue;
			}

			//タップ間隔内に指が離れているか
			if(tapTime < TAP_INTERVAL){
				// Empty slots hold null touchData, so they are skipped inside the window.
				if(i >= touchCount) continue;
				if(touchData[i].touch.phase == TouchPhase.Ended){
					tapCount[i]++;
				}
			}
			else{
				isTap[i] = false;
			}

		}
	}

	public static	Vector2 GetMousePos()
	{
		float x = mousePos.x;
		// Flips y to a top-left origin: with a screen height of 800, a mouse y of 100 becomes 700.
		float y = Screen.height - mousePos.y;
		return	new Vector2(x,y);
	}

	public static	bool GetMousePush(int mouseButton)
	{
        return nowMousePush[mouseButton] == OPERATE_VALID;
	}
	
	public static	bool GetMouseClick(int mouseButton)
	{
        return nowMouseClick[mouseButton] == OPERATE_VALID;
	}
	
	public static	bool GetMouseRelease(int mouseButton)
	{
        return nowMouseRelease[mouseButton] == OPERATE_VALID;
	}

	/// <summary>
	/// True on the release frame of a press held at least 0.8 s without a drag: a press at 5.0
	/// released at 6.0 gives 1.0 and passes.
	/// </summary>
	public static	bool GetMouseLongPressRelease(int mouseButton)
	{
        if(_CYBERIA.MyInput_getLongTapTime() < 0.8f)
        {
        }

		if(nowMouseRelease[mouseButton] != OPERATE_VALID)
		{
			return false;
		}
		
		if(Time.time - lastTimeClick[mouseButton]
		< 0.8f)
		{
			return false;
		}
		
		if(moved[mouseButton])
		{
	 		return false;
    	}

		return true;
	}
	
    /// <summary>
    /// True on a press frame whose previous press was at most 0.4 s earlier: presses at 10.0 and
    /// 10.3 pass.
    /// </summary>
    public static bool GetMouseDoubleClick(int mouseButton)
    {
		if(nowMouseClick[mouseButton] != OPERATE_VALID)
		{
			return false;
		}
		
		if(Time.time - lastTimeClick[mouseButton] > 0.4f)
		{
			return false;
		}

		if(moved[mouseButton])
		{
	 		return false;
    	}

		return true;
    }

    /// <summary>
    /// touchCount is capped at touchIndex, so asking for three or more touches returns false.
    /// </summary>
    public static	bool	GetTouch(int count) {
		if(count <= 0)
		{
			return false;
		}
		if(touchCount >= count)
		{
			return true;
		}
		return false;
    }

	//! タッチのフラグ取得
	public static	bool GetTouchBegan(int i) {
		if(i < 0
		|| touchCount <= i)
		{
			return false;
		}
        
		if(!GetTouch(i+1))
		{
			return false;
		}
      
		if(touchData[i].touch.phase == TouchPhase.Began)
		{
			return true;
		}
		return false;
		
    }

	//! タッチのフラグ取得
	public static	bool GetTouchRelease(int i) {
		if(i < 0
		|| touchCount <= i)
		{
			return false;
		}
      
		if(touchData[i].touch.phase == TouchPhase.Ended)
		{
			return true;
		}
		return false;
		
    }

    //! タップ数取得
    public static int GetTap(int id)
    {
        return tapCount[id];
    }

    //! タップ中のフラグを返す
    public static bool IsTap(int id)
    {
        return isTap[id];
    }

	//! タッチデータ取得
	public static	MyTouch GetTouchData(int i) {
		if(i < 0
		|| touchCount <= i)
		{
			return null;	//ERROR
		}
		return	touchData[i];
   }
	//! タッチ座標取得１
	public static	Vector2	GetTouchPos(int i) {
		// i must be below the current touch count, since other slots hold null after UpdateTouch.
		return	touchData[i].touch.position;
	}

	//! タッチ座標取得２(座標補正)
	public static	Vector2	GetTouchAjustPos(int i) {
		float x = touchData[i].touch.position.x;
		float y = Screen.height - touchData[i].touch.position.y;
		return	new Vector2(x,y);		
	}

    //マルチタッチ対応だが見たい場所をスライド()
    public static void TouchSlide()
    {        
        // Scrolls by the frame-to-frame movement of the first touch, from its start until every
        // finger lifts.
        if (touchSlideState == 0)
        {
            if (GetTouchBegan(0))
            {
                touchSlidePos = GetTouchData(0).touch.position;
                touchSlideState = 1;
            }
        }
        else if (touchSlideState == 1)
        {
            if (GetTouch(1))
            {
                Touch touch = GetTouchData(0).touch;
                if (touch.phase == TouchPhase.Moved)
                {
                    Vector2 move = touch.position - touchSlidePos;
                    // The delta is measured from the last position passed on, so each movement is
                    // applied once.
                    Draw.scrollScreen(move);
                    touchSlidePos = touch.position;
                }               
            }
            else
            {
                touchSlideState = 0;
            }
        }
    }

	public static DeviceOrientation GetDeviceOrientation()
	{
		return Input.deviceOrientation;
	}

	public static bool IsDeviceOrientation(DeviceOrientation device)
	{
		return Input.deviceOrientation == device;
	}
}
