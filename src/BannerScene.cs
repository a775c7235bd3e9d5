/*
 * Declares BannerScene, a MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class BannerScene : MonoBehaviour {
}
