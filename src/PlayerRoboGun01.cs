/*
 * Adds nothing to PlayerGun01, so it fires the same paired main shot.
 */
using UnityEngine;

public class PlayerRoboGun01 : PlayerGun01
{

}
