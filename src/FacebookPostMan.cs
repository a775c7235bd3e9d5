using UnityEngine;

/// <summary>
/// The app requests friends sent to the user (kept by FacebookSaveData, read by
/// Stg2FacebookMan.RequestCheckRequestData): DataKind 1 = a friend asks for energy, 2 = a friend
/// sent energy.
/// </summary>
public class FacebookPostMan : MonoSingleton<FacebookPostMan> {

	/// <summary>
	/// Number of kept requests.
	/// </summary>
	public int RequestData_GetNum() {
		return FacebookSaveData.GetRequestDataCount();
	}

	/// <summary>
	/// The kept request at a list position (the positions shift after a delete).
	/// </summary>
	public FacebookRequestData RequestData_GetData( int index ) {
		return FacebookSaveData.GetRequestData( index );
	}

	/// <summary>
	/// Forgets a handled request and deletes it on Facebook too, so the next check does not bring it
	/// back; Stg2FacebookMan.IsWait() tells when the deletion ended.
	/// </summary>
	public void RequestData_Delete( FacebookRequestData data ) {
		for( int i = 0; i < FacebookSaveData.GetRequestDataCount(); i++ ){
			if( FacebookSaveData.GetRequestData( i ) == data ){
				FacebookSaveData.DeleteRequestData( i );
				break;
			}
		}
		Stg2FacebookMan.instance.RequestDeleteRequestData( data.RequestId );
	}
}
