/*
 * Exposes parameterless public handlers, each starting one of the debug object's retrying
 * coroutines with a URL made from a fixed base plus a numeric suffix. The suffixes -1, 0, 10, 11,
 * 90 and 99 are the same numbers as the result codes the debug switches test, across the four
 * steps init, check, start and end. The outer retry loops run as coroutines of this component, so
 * disabling or destroying it stops them.
 */
using UnityEngine;

public class RMCDIalogDebugImpl : MonoBehaviour {

	/// <summary>
	/// Joined with no separator, so Init10 passes the base followed directly by "10".
	/// </summary>
	private const string URL_BASE="http://rmc-appdev.example/proto";
	
	/// <summary>
	/// Set from outside this class; a handler called while it is unset throws a
	/// NullReferenceException before any coroutine starts.
	/// </summary>
	public RMCDialogDebug debug;

	/**
	 * 開発用INIT関数
	 * 
	 */ 
	public void InitMinus1 () {
		StartCoroutine (debug.RMCAppInitExec (URL_BASE + "-1"));
	}
	
	public void Init0 () {
		StartCoroutine (debug.RMCAppInitExec (URL_BASE + "0"));
	}
	
	public void Init10 () {
		StartCoroutine (debug.RMCAppInitExec (URL_BASE + "10"));
	}
	
	public void Init11 () {
		StartCoroutine (debug.RMCAppInitExec (URL_BASE + "11"));
	}
	
	public void Init90 () {
		StartCoroutine (debug.RMCAppInitExec (URL_BASE + "90"));
	}
	
	public void Init99 () {
		StartCoroutine (debug.RMCAppInitExec (URL_BASE + "99"));
	}

	/**
	 * 開発用CHECK関数
	 * 
	 */ 
	public void CheckMinus1 () {
		StartCoroutine (debug.RMCAppCheckExec (URL_BASE + "-1"));
	}
	
	public void Check0 () {
		StartCoroutine (debug.RMCAppCheckExec (URL_BASE + "0"));
	}
	
	public void Check10 () {
		StartCoroutine (debug.RMCAppCheckExec (URL_BASE + "10"));
	}
	
	public void Check11 () {
		StartCoroutine (debug.RMCAppCheckExec (URL_BASE + "11"));
	}
	
	public void Check90 () {
		StartCoroutine (debug.RMCAppCheckExec (URL_BASE + "90"));
	}
	
	public void Check99 () {
		StartCoroutine (debug.RMCAppCheckExec (URL_BASE + "99"));
	}

	/**
	 * 開発用START関数
	 * 
	 */ 
	public void StartMinus1 () {
		StartCoroutine (debug.RMCAppStartExec (URL_BASE + "-1"));
	}
	
	public void Start0 () {
		StartCoroutine (debug.RMCAppStartExec (URL_BASE + "0"));
	}
	
	public void Start10 () {
		StartCoroutine (debug.RMCAppStartExec (URL_BASE + "10"));
	}
	
	public void Start11 () {
		StartCoroutine (debug.RMCAppStartExec (URL_BASE + "11"));
	}
	
	public void Start90 () {
		StartCoroutine (debug.RMCAppStartExec (URL_BASE + "90"));
	}
	
	public void Start99 () {
		StartCoroutine (debug.RMCAppStartExec (URL_BASE + "99"));
	}

	/**
	 * 開発用END関数
	 * 
	 */ 
	public void EndMinus1 () {
		StartCoroutine (debug.RMCAppEndExec (URL_BASE + "-1"));
	}
	
	public void End0 () {
		StartCoroutine (debug.RMCAppEndExec (URL_BASE + "0"));
	}
	
	public void End10 () {
		StartCoroutine (debug.RMCAppEndExec (URL_BASE + "10"));
	}
	
	public void End11 () {
		StartCoroutine (debug.RMCAppEndExec (URL_BASE + "11"));
	}
	
	public void End90 () {
		StartCoroutine (debug.RMCAppEndExec (URL_BASE + "90"));
	}
	
	public void End99 () {
		StartCoroutine (debug.RMCAppEndExec (URL_BASE + "99"));
	}

	void Update () {

	}
}
