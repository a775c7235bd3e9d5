/*
 * Holds one Unity Touch; as a class, an empty slot can be null.
 */
using UnityEngine;

//! タッチ情報
public class MyTouch
{
	public	Touch	touch;
}
