using UnityEngine;


// 配置箇所
public enum PARTS_GROUPE
{
    /// <summary>
    /// Neighbouring values are adjacent directions. MAX (8) is the count of directions, not a
    /// direction itself.
    /// </summary>
    B = 0,     //後
    BL,         //左後
    L,          //左
    FL,         //左前
    F,          //前
    FR,         //右前
    R,          //右
    BR,         //右後
    MAX,

}
