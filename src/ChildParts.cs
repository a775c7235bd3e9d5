/*
 * An enemy part with a glowing child mesh that pulses in and out, takes damage with a throttled
 * hit effect, and on death may drop a power-up item, add score and leave an explosion. Awake finds
 * the "glow" child and makes it transparent, and Start sets diagonal waypoint movement and loads
 * the explosion prefab. UpdateMain drives the glow alpha and the effect cooldown that AddDamage
 * reads.
 */
using UnityEngine;

// 出現の子部分

public class ChildParts :Enemy {
	
	/// <summary>
	/// -1 means no item is dropped on death.
	/// </summary>
	int m_have_item = -1;

	float m_effect_delay_time;

	GameObject glow_parts_obj;
	MeshRenderer mesh_rederer;

	float alpha;
	float line_time;
	
	void Awake()
	{
		// 持っているアイテムのIDを初期化
		m_have_item = -1;
		hitPoint = 15f;

		m_effect_delay_time = 0;

		mesh_rederer = null;
		Transform glow_transform = this.gameObject.transform.FindChild("glow");
		glow_parts_obj = ( glow_transform != null ) ? glow_transform.gameObject : null;
		if( glow_parts_obj != null ){
			mesh_rederer = glow_parts_obj.GetComponent<MeshRenderer>();

			alpha = 0;
			Material material = mesh_rederer.materials[0];
			Color color = material.color;
			Color randColor = new Color(color.r,color.g,color.b,alpha);
			material.color = randColor;
		}
		alpha = 0;
	}
	

	void Start () 
	{
		// 8方向移動
		SetMoveFunction ( MOVE_FUNCTION_ID.E_WAYPOINT_DIAGONAL );
		explosionPrefab = Resources.Load("Prefab/Effect/explosion09") as GameObject;
		this.isInvalid	= false;

	}
	
	/// <summary>
	/// Overrides the hit points and item that Awake set.
	/// </summary>
	public void setParam( int life, int have_item ){
		hitPoint = life;
		m_have_item = have_item;
	}

	protected override void UpdateMain (){
		// Counts down, then snaps to exactly 0 so the equality test in AddDamage can pass.
		if( m_effect_delay_time > 0 ){
			m_effect_delay_time -= Time.deltaTime;
		}else{
			m_effect_delay_time = 0;
		}

		// グロープレートの色を変更する
		if( mesh_rederer != null ){
			Material material = mesh_rederer.materials[0];
			Color color = material.color;
			// Applies the alpha computed on the previous frame, so the fade lags one frame.
			Color randColor = new Color(color.r,color.g,color.b,alpha);
			material.color = randColor;

			// Phase advances 1.5 per second and is wrapped into [-π, π] to stay small.
			line_time += (Time.deltaTime * 1.5f);


			if( line_time > Mathf.PI ){
				line_time -= Mathf.PI * 2.0f;
			}else if( line_time < -Mathf.PI){
				line_time += Mathf.PI * 2.0f;
			}
			
			alpha = MyMath.t_Sin( line_time * 1.0f );
			// Clamping to [0, 1] keeps the glow fully transparent whenever the value is negative.
			if( alpha < 0f ){
				alpha = 0f;
			}
			if (alpha > 1f) {
				alpha = 1f;
			}
		}
	}
	
	// ダメージ追加
	public override GameObject AddDamage(float damage)
	{
		if( isInvalid == true ){
			return null;
		}
		
		if (!isDeath)
		{
			hitPoint -= damage;
			if( hitPoint <= 0 )
			{
				// アイテム出現！
				if( m_have_item != -1 ){
					GameObject obj_itemGenerator = GameObject.Find("ItemGenerator");
					ItemGenerator script_itemgenerator = (ItemGenerator)obj_itemGenerator.GetComponent ( "ItemGenerator" );

					// The integer Range excludes its upper bound, so rand is 0 to 17.
					int rand = UnityEngine.Random.Range( 0, 18 );
					GameObject item_obj = script_itemgenerator.Create_PowerupItem( this.transform.position, rand, m_have_item );
				}

				isDeath = true;
				time = 0.0f;

				// 死亡更新
				DeathUpdate();

				// 自分を破棄する
				Destroy(gameObject);

				return null;
			}
			// Limits hit effects to one per 0.2 seconds however often damage arrives.
			if( m_effect_delay_time == 0 ){
				effectDamage_Popup( this.transform.position, damage );
				effectDamage( this.transform.position, 1 );

				m_effect_delay_time = 0.2f;
			}
		}

		return null;
	}
	
	protected override void DeathUpdate()
	{
		// スコアを加算
		Score.AddScore(50);
		
		// 爆発
		GameObject  target = (GameObject)Object.Instantiate(explosionPrefab);
		target.transform.position = this.transform.position;
	}
}
