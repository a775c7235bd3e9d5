/*
 * Builds the request and reads the reply for saving weapon equipment, keeping the list number and
 * weapon IDs from the last accepted reply.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 武器装備保存通信
/// </summary>
public class WwwEquipData : MonoSingleton<WwwEquipData> {
	int m_EquipWeaponListNo;
	int[] m_EquipWeapon;

	public override void Init() {
		m_EquipWeaponListNo = 0;
		m_EquipWeapon = null;
	}

	public bool SetData(string json) {
		try {
			JsonData data = JsonMapper.ToObject(json);

			// A nonzero return_code rejects the reply before any field changes; a missing key or
			// wrong type throws and is caught as false.
			if( (int)data["return_code"] != 0 ) {
				return false;
			}

			m_EquipWeaponListNo = (int)data["equip_weapon_list_no"];
			
			m_EquipWeapon = new int[ data["equip_weapon"].Count ];

			for(int i = 0; i < m_EquipWeapon.Length; ++i ) {
				// Each element is cast to int, so a reply array of [3,7] becomes {3,7}.
				m_EquipWeapon[i] = (int)data["equip_weapon"][i];
			}
			

		} catch (System.Exception ex) {
			Debug.Log ( "WwwEquip: " + ex );
			return false;
		}

		return true;
	}
	public string GetSendJson() {
		string json = null;

		int user_id = 0;
		int equip_weapon_list_no = 0;

		// Both values go in as quoted strings, so the zero locals give "0" for each.
		json = @"{ 
					""user_id"" 				: """+user_id+@""",
					""equip_weapon_list_no""	: """+equip_weapon_list_no+@"""
				}";

		return json;
	}

}
