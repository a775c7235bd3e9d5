using System.Collections.Generic;
using UnityEngine;

public class FacebookUserData
{
	public class FacebookUser
	{
		public	string	UserId { get; set; }
		public	string	UserName { get; set; }
		public	string	ProfileImageUrl { get; set; }
		public	Texture	ProfileImage { get; set; }
	}

	private Dictionary<string, FacebookUser>	m_FBData;

	public FacebookUserData()
	{
		m_FBData = new Dictionary<string, FacebookUser>();
	}

	/// <summary>
	/// Sets the user data.
	/// </summary>
	public void SetUserData( string fb_id, string fb_name=null, Texture fb_image=null )
	{
		// One entry per fb_id; a repeated id updates the existing entry instead of adding.
		if( !m_FBData.ContainsKey( fb_id ))
		{
			FacebookUser fb_user = new FacebookUser();
			fb_user.UserName			= fb_name;
			fb_user.UserId				= fb_id;
			fb_user.ProfileImage		= fb_image;
			m_FBData.Add( fb_id, fb_user );
		}
		else
		{
			// On update, a null name or image keeps the stored value.
			if(fb_name!=null)
			{
				m_FBData[fb_id].UserName = fb_name;
			}
			// UnityEngine.Object's bool conversion is false for null and for destroyed textures.
			if(fb_image)
			{
				m_FBData[fb_id].ProfileImage = fb_image;
			}
		}
	}

	/// <summary>
	/// Sets the user data.
	/// </summary>
	public void SetUserData( string fb_id, string fb_name, string fb_image_url )
	{
		SetUserData( fb_id, fb_name, (Texture)null );
		// Unlike the other overload, this always overwrites the URL, even with null.
		m_FBData[fb_id].ProfileImageUrl = fb_image_url;
	}

	/// <summary>
	/// Gets array of user ids.
	/// </summary>
	public string[] GetUserIds()
	{
		// Returns null, not an empty array, when no users are stored.
		if( m_FBData.Count == 0 ){
			return null;
		}
		int i = 0;
		string[] ret = new string[ m_FBData.Count ];
		foreach( FacebookUser fb in m_FBData.Values ){
			ret[i] = fb.UserId;
			i++;
		}
		return ret;
	}

	/// <summary>
	/// Gets the user name.
	/// </summary>
	public string GetUserName( string fb_id )
	{
		// Unknown ids throw KeyNotFoundException; check IsExist first.
		return m_FBData[fb_id].UserName;
	}

	/// <summary>
	/// Gets the user profile image.
	/// </summary>
	public Texture GetUserProfileImage( string fb_id )
	{
		return m_FBData[fb_id].ProfileImage;
	}

	/// <summary>
	/// Gets the user profile image.
	/// </summary>
	public string GetUserProfileImageUrl( string fb_id )
	{
		return m_FBData[fb_id].ProfileImageUrl;
	}

	/// <summary>
	/// Determines whether the specified fb_id is exist.
	/// </summary>
	public bool IsExist( string fb_id )
	{
		return m_FBData.ContainsKey( fb_id );
	}

	/// <summary>
	/// Gets the user number.
	/// </summary>
	public int GetUserNum()
	{
		return m_FBData.Count;
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		if( m_FBData != null ){ m_FBData.Clear();}
	}
}
