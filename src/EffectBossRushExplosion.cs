/*
 * Plays four boss explosion sounds 0.3 s apart, the first on the first frame because time starts
 * at 0. It then destroys itself once all its child objects are gone.
 */
using UnityEngine;

public class EffectBossRushExplosion : MonoBehaviour {
	protected	float		time;
	protected	int			state;
	
	void Awake()
	{
		time	= 0.0f;
	}
	
	void	Update()
	{
		time	-= Time.deltaTime;
		if( state < 4 ){
			if( time < 0.0f ){
				state++;
				time	= 0.3f;
				
				// 爆発効果音
				MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS_CHILD , MySound.SOUND_MENU.CREATE_ONCE);
			}
		}else{
			if( transform.childCount == 0 ){
				GameObject.Destroy(this.gameObject);
				return;
			}
		}
	}
}
