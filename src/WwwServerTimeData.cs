/*
 * Stores the server time string from a reply once checkJson confirms three things: the text is
 * JSON, it contains server_time, and that value is a non-null string. GetServerTime returns the
 * last stored value, or null if no reply has been accepted yet.
 */
using UnityEngine;
using LitJson;

public class WwwServerTimeData : MonoSingleton<WwwServerTimeData>
{
	private string m_ServerTime;

	public bool SetBattingData( string json )
	{
		if( !checkJson( json ) )
			return false;

		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject( json );

		m_ServerTime	= (string)jsonData[ "server_time" ];

		return true;
	}

	bool checkJson( string json )
	{
		string [] key =
		{
			"server_time",
		};
		
		// JSON表記かどうかをチェック.
		if( !JsonChecker.CheckJsonFormat( json ) )
			return false;

		for( int i = 0; i < key.Length; i++ )
		{
			if( json.IndexOf( key[i] ) == -1 )
				return false;
		}

		LitJson.JsonData jsonData = JsonMapper.ToObject( json );

		if( jsonData[ "server_time" ] == null )
			return false;
		
		if( jsonData[ "server_time" ].GetJsonType() != JsonType.String )
			return false;

		return true;
	}
	
	public string GetServerTime()
	{
		return m_ServerTime;
	}
}
