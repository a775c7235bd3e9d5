/*
 * Picks a boss's weapon list from the stage number. Setup_Parts maps the stage to one row of a
 * fixed table of weapon IDs, and getWeaponTable returns that row afterwards. It returns null until
 * Setup_Parts has run.
 */
using UnityEngine;

public class BossCustomizeTable {
	const	int			BEAM		= 0;
	const	int			CANNON1		= 1;
	const	int			CANNON3		= 2;
	const	int			HAND		= 3;
	const	int			HATCH		= 5;
	const	int			MISSILE		= 7;
	const	int			VALCAN_0	= 8;
	const	int			VALCAN_1	= 9;
	const	int			VALCAN_3	= 10;
	
	/// <summary>
	/// Each row lists weapon IDs from the constants above, and an ID may appear more than once in a
	/// row.
	/// </summary>
	static int[][] TABLE_WEAPON_TABLE = {
		new int[]	{ VALCAN_1, VALCAN_1 },												// 1:ザコ
		new int[]	{ VALCAN_1, VALCAN_3, VALCAN_3, },									// 2:前下後砲
		new int[]	{ VALCAN_1, CANNON1, CANNON1 },										// 3:前両下
		new int[]	{ VALCAN_1, CANNON1, BEAM, BEAM },									// 4:前下レーザー
		new int[]	{ VALCAN_1, CANNON1, CANNON3, BEAM, BEAM },							// 5:前3レーザー
		new int[]	{ VALCAN_1, CANNON1, CANNON3, MISSILE, MISSILE }, 					// 6:ミサイル追加
		new int[]	{ VALCAN_1, VALCAN_3, CANNON1, BEAM, BEAM },						// 7:前左右
		new int[]	{ VALCAN_1, VALCAN_3, CANNON1, CANNON3, CANNON3 },					// 8:前両下後砲
		new int[]	{ VALCAN_1, VALCAN_3, CANNON1, BEAM, BEAM },						// 9:前左右下二
		new int[]	{ VALCAN_1, VALCAN_3, CANNON1, CANNON3, BEAM, MISSILE, MISSILE },	// 10:前後左下下後ミ
		new int[]	{ VALCAN_1, VALCAN_3, CANNON1, CANNON3, BEAM, MISSILE, HATCH, HATCH },	// 11:前後左下下後ミ下
		new int[]	{ VALCAN_1, VALCAN_3, CANNON1, CANNON3, BEAM, MISSILE, HATCH, HAND, HAND },	// 12:前後左下下後ミ下下
		new int[]	{ VALCAN_3 }														// 13:ザコ
	};
	
	int[]	m_weapon_table = null;
	
	public int[]	getWeaponTable()
	{
		return m_weapon_table;
	}
	
	public void Delete()
	{
	}
	
	public void Setup_Parts( int stage_no )
	{
		int		table_no	= 0;

		if( m_weapon_table != null ){
			m_weapon_table = null;
			
		}
		// Rows are chosen by upper bound: below 3 (negatives included) gives row 0, 3–4 gives row
		// 1, 5–9 gives row 2, and so on up to 150 and above, which gives row 11. For example,
		// stage 12 is under 15 and gets row 3, { VALCAN_1, CANNON1, BEAM, BEAM }.
		if( stage_no < 3 ){
			table_no = 0;
		}else if( stage_no < 3 ){
			table_no = 0;
		}else if( stage_no < 5 ){
			table_no = 1;
		}else if( stage_no < 10 ){
			table_no = 2;
		}else if( stage_no < 15 ){
			table_no = 3;
		}else if( stage_no < 20 ){
			table_no = 4;
		}else if( stage_no < 25 ){
			table_no = 5;
		}else if( stage_no < 30 ){
			table_no = 6;
		}else if( stage_no < 70 ){
			table_no = 7;
		}else if( stage_no < 80 ){
			table_no = 8;
		}else if( stage_no < 135 ){
			table_no = 9;
		}else if( stage_no < 150 ){
			table_no = 10;
		}else{
			table_no = 11;
		}
		int wk = TABLE_WEAPON_TABLE[table_no].Length;
		m_weapon_table = new int[wk];
		// After this assignment the field refers to the static row itself, so the array
		// getWeaponTable returns is shared by every instance that picked the same row.
		m_weapon_table = TABLE_WEAPON_TABLE[table_no];
		
	}
}
