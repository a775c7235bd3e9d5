/*
 * Player charge laser. Its x scale grows 8% per frame from 0.03 up to a cap set by weapon level,
 * its texture scrolls to animate brightness, and damage is read again from the equipped weapon
 * every frame. Contact that stays in the trigger is handled by the base class's UpdateStayPlayer.
 */
using UnityEngine;

/*主人公の発射するチャージショットの弾*/
public class ChargeRoboShot02 : AttackBase
{	/* メンバ変数
	 * ======================================== */
	private Vector3			scale;
	private float			SCALE_MAX = 0.5f;
	private float			scaleSpeed;


	/// <summary>テクスチャのソース矩形</summary>
	public	Rect			rect;
	/// <summary>素材のマテリアル参照用変数</summary>
	private Material		_material;
	/// <summary>テクスチャの幅</summary>
	private int				textureWidth;
	/// <summary>テクスチャの高さ</summary>
	private int				textureHeight;
    private ParticleSystem  m_particle;

	//クラス初期化
	protected override void InitEachClass()
	{
		//ScaleからScaleXのみ操作するように
		scale					= refTransform.localScale;
		int playerLevel =  GameManager.GetWeaponLevel();
		// Width cap by level: level 0 gives 0.05, level 2 gives 0.35, level 3 gives 0.5.
		SCALE_MAX				= playerLevel * 0.15f + 0.05f;

		scale.x					= 0.03f;
		// Growing 1.08 times per frame, 0.03 reaches 0.35 in about 32 frames.
		scaleSpeed				= 1.08f;
		refTransform.localScale	= scale;

		waitAttackFrame			= 4;
		hitSound				= MySound.SOUND_LIST.SE_HIT_LASER;

		// 射線の大きさ調整
		Collider coli = base.gameObject.GetComponent<Collider>();
		BoxCollider bc = coli as BoxCollider;
		Vector3 clz_size = bc.size;
		// The collider's x size is divided by level + 1: full at level 0, a quarter at level 3.
		clz_size.x /= playerLevel+1;
		bc.size = clz_size;
		
		// エフェクト
        m_particle = base.GetComponent<ParticleSystem>();
		// Particle size by level: 0.01 up to level 1, 3 for levels 2 to 3, and 4 with a reddish
		// translucent colour above that.
		if( playerLevel <= 1 )
		{
			// レベル０か１
            m_particle.startSize = 0.01f;
		}
		else if( playerLevel <= 3 )
		{
            // レべル２以上
            m_particle.startSize = 3.0f;
		}
		else
		{
            // ＭＡＸ
            m_particle.startSize = 4.0f;
            m_particle.startColor = new Color(1.0f,0.4f,0.4f,0.4f);
		}
		
		// ここからテクスチャー
		_material				= GetComponent<Renderer>().material;
		Texture mainTexture		= _material.mainTexture;
		textureWidth			= mainTexture.width;
		textureHeight			= mainTexture.height;


		//画像全体を
		rect.x					= 0f;
		rect.y					= 0f;
		rect.width				= textureWidth;
		rect.height				= textureHeight;

		if( playerLevel == 3 ){
			MySound.Play(MySound.SOUND_LIST.SE_SHOT_LASER_MAX, MySound.SOUND_MENU.ONCE);
		}else{
			MySound.Play(MySound.SOUND_LIST.SE_SHOT_LASER_MAX, MySound.SOUND_MENU.ONCE);
		}
	}

	// Update is called once per frame
	protected override void UpdateEachClass()
	{
		refTransform.forward = Vector3.forward; // 常に前を向く

		//拡大させてく
		scale.x					*= scaleSpeed;
		if(scale.x >= SCALE_MAX)
   			scale.x				= SCALE_MAX;
		refTransform.localScale	= scale;
				
		//サイズに基いて、テクスチャーフィット
		Vector2 offsetV2		= new Vector2(rect.x / textureWidth, rect.y / textureHeight);
		Vector2 scaleV2			= new Vector2(rect.width / textureWidth, rect.height / textureHeight);

		//テクスチャーフィット
		_material.SetTextureOffset("_MainTex", offsetV2);
		_material.SetTextureScale("_MainTex", scaleV2);

		float speedY			= 30f;
		//テクスチャアニメーション（オフセットを変えて明度にでっぱりをつけるだけ）
		rect.y					-= speedY;
		if(rect.y < 0){
			rect.y				= textureHeight + rect.y;
		}

		//プレイヤーの攻撃力の更新		
		int weapon_ID			= pl_data.getPlayerEquipWeapon();
	    int WeaponCONT			= pl_data.weapon_box_Contents_Get( weapon_ID );

		//攻撃力取得
		attackPoint				= PlayerData.GetWeaponParam(WeaponCONT, PlayerData.PARAM.DAMAGE);

		float critical			= PlayerData.GetWeaponParam(WeaponCONT, PlayerData.PARAM.CRITICAL);
		if( critical > 0.1f ){
			attackPoint += UnityEngine.Random.Range(0,critical);
		}
	}

	void OnTriggerStay(Collider other)
	{
		UpdateStayPlayer(other);
	}

	protected override void StartEachClass()
	{
		// The position is written back unchanged, and the beam is turned to face +z.
		Vector3 position		= refTransform.position;
		refTransform.position	= position;
		refTransform.forward	= Vector3.forward;
	}
}
