using UnityEngine;
using Xunit;

/// <summary>A singleton of the tests' own that counts its Init calls.</summary>
public class CountingSingleton : MonoSingleton<CountingSingleton>
{
	public int initCount;

	public override void Init()
	{
		initCount++;
	}
}

/// <summary>
/// Rules of the project's base classes: the singleton's host object and Init, the scene fade, the
/// flash object's end, and the screen-edge checks on MyMath's world edges.
/// </summary>
public class BaseClassesTests
{
	/// <summary>
	/// A new loop with a camera the given height above the ground looking straight down, then
	/// Hit's and MyMath's edges.
	/// </summary>
	internal static void InitScreen(float height)
	{
		PlayerLoop.Reset();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, height, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Hit.InitHit();
		MyMath.InitMath();
	}

	[Fact]
	public void SingletonIsCreatedOnceOnATempObjectAndInitRunsOnce()
	{
		PlayerLoop.Reset();
		CountingSingleton a = CountingSingleton.instance;
		CountingSingleton b = MonoSingleton<CountingSingleton>.instance;

		Assert.Same(a, b);
		Assert.Equal(1, a.initCount);
		Assert.Single(Object.FindObjectsOfType(typeof(CountingSingleton)));
		GameObject host = GameObject.Find("Temp Instance of CountingSingleton");
		Assert.NotNull(host);
		Assert.Same(a, host.GetComponent<CountingSingleton>());
	}

	[Fact]
	public void SingletonFindsAnExistingComponent()
	{
		PlayerLoop.Reset();
		CountingSingleton placed = new GameObject("GlobalScriptMan").AddComponent<CountingSingleton>();

		Assert.Same(placed, CountingSingleton.instance);
		Assert.Equal(1, placed.initCount);
		Assert.Null(GameObject.Find("Temp Instance of CountingSingleton"));
	}

	[Fact]
	public void FadeOutReachesFullAlphaThenStopsAndInitKeepsIt()
	{
		Fade.FadeRequest(EnumFade.FADE_IN, 0.0f);
		Fade.Update();
		Assert.Equal(0.0f, Fade.GetAlpha());

		Fade.FadeRequest(EnumFade.FADE_OUT, 0.5f);
		for (int i = 0; i < 29; i++) Fade.Update();
		Assert.True(Fade.IsRun());
		Assert.True(Fade.GetAlpha() < 1.0f);

		Fade.Update();
		Assert.False(Fade.IsRun());
		Assert.Equal(1.0f, Fade.GetAlpha());

		// The next scene's Init keeps the covered screen, so it can test GetAlpha() >= 1.
		Fade.Init();
		Assert.Equal(1.0f, Fade.GetAlpha());
	}

	[Fact]
	public void FadeInBlackStartsCoveredAndClears()
	{
		Fade.FadeRequest(EnumFade.FADE_IN, 0.0f);
		Fade.Update();

		Fade.RequestFadeInBlack();
		Assert.Equal(1.0f, Fade.GetAlpha());
		Assert.True(Fade.IsRun());
		for (int i = 0; i < 60 && Fade.IsRun(); i++) Fade.Update();
		Assert.False(Fade.IsRun());
		Assert.Equal(0.0f, Fade.GetAlpha());
	}

	[Fact]
	public void FadePrefabDestroysItselfAtTheEndUnlessKept()
	{
		PlayerLoop.Reset();
		FadePrefab flash = new GameObject("FadePrefab(Clone)").AddComponent<FadePrefab>();
		FadePrefab kept = new GameObject("Damage").AddComponent<FadePrefab>();
		kept.SetDestroy(false);
		flash.SetFadeColor(1f, 1f, 1f);
		flash.FadeRequest(EnumFade.FADE_IN, 0.1f);
		kept.SetFadeColor(1f, 0f, 0f);
		kept.FadeRequest(EnumFade.FADE_IN, 0.1f);
		Assert.Equal(1.0f, flash.GetAlpha());

		PlayerLoop.Run(0.2f);

		Assert.False(flash.IsRun());
		Assert.True(flash == null);
		Assert.False(kept.IsRun());
		Assert.Equal(0.0f, kept.GetAlpha());
		Assert.False(kept == null);

		// The kept flash can flash again from full colour.
		kept.FadeRequest(EnumFade.FADE_IN, 0.1f);
		Assert.Equal(1.0f, kept.GetAlpha());
	}

	[Fact]
	public void ScreenOutChecksUseTheEdgeThenTheMargins()
	{
		InitScreen(10f);
		float left = MyMath.GetScreenLeftOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		Assert.True(left < MyMath.GetScreenRightOfWorld() && MyMath.GetScreenBottomOfWorld() < top);

		Assert.False(Hit.HitScreenOutObject(left + 0.1f, 0f));
		Assert.True(Hit.HitAttackArea(left + 0.1f, 0f));

		// Just past the edge: out of the screen and of the attack area, but not gone.
		Assert.True(Hit.HitScreenOutObject(left - 0.5f, 0f));
		Assert.False(Hit.HitAttackArea(left - 0.5f, 0f));
		Assert.False(Hit.HitScreenOutSurplusMargin(left - 0.5f, 0f));
		Assert.False(Hit.HitScreenOutSurplus(left - 0.5f, 0f));

		// Past the boss's margin, the boss turns; only past the surplus is an object gone.
		Assert.True(Hit.HitScreenOutSurplusMargin(0f, top + 1.5f));
		Assert.False(Hit.HitScreenOutSurplus(0f, top + 1.5f));
		Vector3 far = new Vector3(0f, 0f, top + 2.5f);
		Assert.True(Hit.HitScreenOutSurplus(ref far));
	}

	[Fact]
	public void ScreenOutAdjustClampsAndReportsEachEdgeBit()
	{
		InitScreen(10f);
		float left = MyMath.GetScreenLeftOfWorld(), right = MyMath.GetScreenRightOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld(), top = MyMath.GetScreenTopOfWorld();
		float midZ = (bottom + top) / 2;

		Vector3 p = new Vector3(left - 1, 0, midZ);
		Assert.Equal(1, Hit.HitScreenOutAdjust(ref p));
		Assert.Equal(left, p.x);
		p = new Vector3(right + 1, 0, midZ);
		Assert.Equal(2, Hit.HitScreenOutAdjust(ref p));
		Assert.Equal(right, p.x);
		p = new Vector3(0, 0, bottom - 1);
		Assert.Equal(4, Hit.HitScreenOutAdjust(ref p));
		Assert.Equal(bottom, p.z);
		p = new Vector3(right + 1, 0, top + 1);
		Assert.Equal(2 | 8, Hit.HitScreenOutAdjust(ref p));
		Assert.Equal(new Vector3(right, 0, top), p);
		p = new Vector3(0, 0, midZ);
		Assert.Equal(0, Hit.HitScreenOutAdjust(ref p));
	}

	[Fact]
	public void PlayerIsKeptInsideWithTheShipInsets()
	{
		InitScreen(10f);
		float left = MyMath.GetScreenLeftOfWorld(), bottom = MyMath.GetScreenBottomOfWorld();

		Vector3 p = new Vector3(left - 5, 0, bottom - 5);
		Hit.HitTapScreenOutAdjust(ref p, -2.3f, 0.0f, 1.4f, -1.4f);

		Assert.Equal(left + 1.4f, p.x, 4);
		Assert.Equal(bottom - 2.3f, p.z, 4);
	}
}
