// The start: registers the scene table with the engine stand-in, loads the first scene, `logo`,
// and runs frames for the simulated seconds given on the command line (default 10). Scene loads
// and the game's log go to standard output.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>Scene name to the script on the scene's root object.</summary>
	public static void RegisterScenes()
	{
		PlayerLoop.RegisterScene("logo", typeof(Logo));
		PlayerLoop.RegisterScene("load_assetbundle", typeof(LoadAssetBundle));
		PlayerLoop.RegisterScene("title", typeof(Title));
		PlayerLoop.RegisterScene("stage_select", typeof(StageSelect));
		PlayerLoop.RegisterScene("equip_new", typeof(Equip));
		PlayerLoop.RegisterScene("ReadyPlay", typeof(ReadyPlay));
		PlayerLoop.RegisterScene("play", typeof(Play));
		PlayerLoop.RegisterScene("credit", typeof(Credit));
		PlayerLoop.RegisterScene("soundroom", typeof(ngui_soundroom));
		PlayerLoop.RegisterScene("tutorial", typeof(Tutorial));
		PlayerLoop.RegisterScene("test", typeof(NewBehaviourScript));
	}

	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		RegisterScenes();
		PlayerLoop.Reset();
		Application.LoadLevel("logo");
		PlayerLoop.Run(seconds);
	}
}
