/*
 * Keeps three shared Facebook user stores (own, friend and invite data) in static fields. Each
 * getter creates an empty FacebookUserData on first read, so callers never get null. The setters
 * are private, so outside code can fill a store but cannot replace it.
 */
using UnityEngine;

public class FacebookDataMan
{
	static private FacebookUserData _MyData;
	static public FacebookUserData MyData
	{
		get{
			if( _MyData == null )
			{
				_MyData = new FacebookUserData();
			}
			return _MyData;
		}
		private set{ _MyData = value; }
	}
	static private FacebookUserData _FriendData;
	static public FacebookUserData FriendData
	{
		get{
			if( _FriendData == null )
			{
				_FriendData = new FacebookUserData();
			}
			return _FriendData;
		}
		private set{ _FriendData = value; }
	}
	static private FacebookUserData _InviteData;
	static public FacebookUserData InviteData
	{
		get{
			if( _InviteData == null )
			{
				_InviteData = new FacebookUserData();
			}
			return _InviteData;
		}
		private set{ _InviteData = value; }
	}
}
