/*
 * Plain holder for one incoming request: its id, sender, kind and item.
 */
using UnityEngine;

public class FacebookRequestData {
	
	public string RequestId {
		get; set;
	}
	public string FromFBId {
		get; set;
	}
	public string FromUserId {
		get; set;
	}
	public int DataKind {
		get; set;
	}
	public int ItemId {
		get; set;
	}
}
