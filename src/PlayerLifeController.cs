/*
 * Handles one player's damage and recovery: enemy contact in OnTriggerStay goes to AddDamage,
 * which changes the life GameManager keeps for playerType and sets isInvalid while moving the
 * object to the "Water" layer. Update follows GameManager.IsPlayerInvalidTime every frame, making
 * the renderer blink while it is true and restoring isInvalid, visibility and layer once it is
 * false.
 */
using UnityEngine;

public class PlayerLifeController : MonoBehaviour
{
	const float INVALID_TIME = 1.0f;//無敵時間

	/**
	 * エフェクト
	 */
	public GameObject fadePrefab;

	public int playerType;
	private PlayerController refPlayerController;
	private Renderer refRenderer;
	private bool isInvalid;							// 当たり判定を消して点滅する状態
	private bool isDeath;
	/// <summary>
	/// Captured in Awake so PlayerLifeControllerInit can put back the layer the object started on.
	/// </summary>
	private int	mDefLayer;							//レイヤーの初期値
	public bool isEventInvalid;						//イベント用

	private void Awake()
	{
		refRenderer = GetComponent<Renderer>();
		mDefLayer = this.gameObject.layer;

		// Objects with no Renderer of their own use a child mesh, which sits deeper in the
		// hierarchy for objects named "3", "4" or "5".
		if(refRenderer == null) {
			if(this.gameObject.name == "3" || this.gameObject.name == "4" || this.gameObject.name == "5") {
				refRenderer = transform.FindChild("robo_gge/robo_brg/anim_body/body").GetComponent<Renderer>();
			}
			else {
				refRenderer = transform.FindChild("body").GetComponent<Renderer>();
			}
		}
	}

	public void PlayerLifeControllerInit( )
	{
		// Re-enabled because Update may have left the renderer hidden partway through a blink.
		refRenderer.enabled = true;

		if(GameManager.IsPlayerInvalidTime()) {
			isInvalid = true;
			this.gameObject.layer = LayerMask.NameToLayer("Water");
		}
		else {
			isInvalid = false;
			this.gameObject.layer = mDefLayer;
		}

		isEventInvalid = false;

	}

	void Update( )
	{
		// When invalid time ends, the next frame clears isInvalid and sets the "Player" layer
		// rather than mDefLayer.
		if(GameManager.IsPlayerInvalidTime() == false) {
		    if( isInvalid ) {
				isInvalid = false;
				refRenderer.enabled = true;

				this.gameObject.layer = LayerMask.NameToLayer("Player");
			}
		}
		else {
			// While invalid time is active, the renderer toggles every frame, so it shows only on
			// alternate frames.
			if( isInvalid == false ) {
				isInvalid = true;
				this.gameObject.layer = LayerMask.NameToLayer("Water");
			}
			
			//点滅
			refRenderer.enabled = !refRenderer.enabled;
		}

	}

	//
	// 当たり判定 
	//
	void AddDamage( int damage )
	{
	    if( isEventInvalid == false) {
	        if (GameManager.GetPlayerLife(playerType) > 0) {
	            // Negative values are damage and are dropped while isInvalid is set or invalid
	            // time is active. Zero or positive values go straight to AddPlayerLife. Nothing
	            // happens at all once life is zero or isEventInvalid is set.
	            if (damage < 0) {
	                if (isInvalid)
	                {
	                    return;
	                }

	                if (GameManager.IsPlayerInvalidTime())
	                {
	                    return;
	                }
	                GameManager.AddPlayerLife(playerType, damage);

	                // For example, life 1 and damage -1 leaves 0, so slash mode is also cleared on
	                // the PlayerController.
	                if (GameManager.GetPlayerLife(playerType) == 0)
	                {
	                    isInvalid = true;
	                    this.gameObject.layer = LayerMask.NameToLayer("Water");
	                    GameManager.GetPlayerController().ClearSlashMode();
	                }
	                else
	                {
	                    isInvalid = true;
	                    this.gameObject.layer = LayerMask.NameToLayer("Water");
	                }

	                // ダメージ音
	                MySound.Play(MySound.SOUND_LIST.SE_PLAYER_DAMAGE, MySound.SOUND_MENU.ONCE);
	            }
	            else {
	                GameManager.AddPlayerLife(playerType, damage);
	            }

	        }
	    }
	}

	/// <summary>
	/// Runs on every physics step the overlap lasts, so repeated hits are blocked only by the
	/// isInvalid and invalid-time checks in AddDamage.
	/// </summary>
	void OnTriggerStay( Collider other )
	{
        if ( this.enabled == false )
            return;

	    if (other.gameObject.tag == "Enemy") {
			AddDamage(-1);
		}
	}

}
