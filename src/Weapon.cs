using UnityEngine;

public enum WEAPON_TYPE
{
	// VALCAN_0
	VALCAN_0	= 0,
	// VALCAN_1
	VALCAN_1,
	// VALCAN_3
	VALCAN_3,
	// ミサイル(追尾弾)
	MISSILE,
	// ビーム兵器
	BEAM,
	// 戦車キャノン砲1
	CANNON1,
	// 戦車キャノン砲3
	CANNON3,
	// 素手
	HAND,
	// ハッチ
	HATCH,

	/// <summary>
	/// MAX equals the number of weapon types, so keep it last.
	/// </summary>
	MAX
};

public enum WEAPON_PHASE
{
	WAIT = 0,
	ATTACK,
	UPDATE,
	MAX
};

public enum SHOT_KIND
{
	VALCAN 	= 0,
	HORMING,
	CHARGE,
	LASER,
	RING,
	MAX
};
