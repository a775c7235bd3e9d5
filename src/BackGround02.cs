/*
 * Background that moves like BackGround but skips the per-stage colony texture swap.
 */
using UnityEngine;

public class BackGround02 : BackGround {
	protected override void InitEachAwake(){

	}
}
