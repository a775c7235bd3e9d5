/*
 * Caches the world-space bounds of the visible screen on the ground plane and supplies a cubic
 * Bezier evaluator and table-based cosine and sine. InitMath must run first: it seeds the random
 * generator, reads the main camera and fills the table that t_Cos and t_Sin index.
 */
using UnityEngine;
using System;

public class MyMath
{
	static	float	M_PI =	3.1415926535897932384626433832795f;
	
	static	float	screenW, screenH;
	static	Vector3	screenTopLeftOfWorld;
	static	Vector3	screenTopRightOfWorld;
	static	Vector3	screenBottomLeftOfWorld;
	static	Vector3	screenBottomRightOfWorld;
	static	float	screenLeft;
	static	float	screenRight;
	static	float	screenTop;
	static	float	screenBottom;
    static  Camera  mainCamera;

	public	static	void	InitMath()
    {
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

		screenW = Screen.width;
		screenH = Screen.height;
		mainCamera = Camera.main;

		// The bottom corners use this raised screen y instead of 0.
		float	screenButton	=	screenH * 0.12495001f;

		// Points are projected at a distance equal to the camera height and then flattened to y =
		// 0, so with a camera looking straight down they land on the ground plane.
		float	z = mainCamera.transform.position.y;
		screenTopLeftOfWorld = mainCamera.ScreenToWorldPoint( new Vector3(0,		screenH,	z) );
		screenTopRightOfWorld = mainCamera.ScreenToWorldPoint( new Vector3(screenW,	screenH,	z) );
		screenBottomLeftOfWorld = mainCamera.ScreenToWorldPoint( new Vector3(0,		screenButton,	z) );
		screenBottomRightOfWorld = mainCamera.ScreenToWorldPoint( new Vector3(screenW,	screenButton,	z) );
		screenTopLeftOfWorld.y =	0;
		screenTopRightOfWorld.y	=	0;
		screenBottomLeftOfWorld.y	=	0;	
		screenBottomRightOfWorld.y	=	0;
				
		screenLeft		= screenTopLeftOfWorld.x;
		screenRight		= screenTopRightOfWorld.x;
		screenTop		= screenTopLeftOfWorld.z;
		screenBottom	= screenBottomLeftOfWorld.z;

		g_SinCos_num = -1;
		g_SinCos_table = null;
		SinCos_init( 180 );
		
	}

	public	static float	GetScreenLeftOfWorld(){
		return	screenLeft;
	}
	public	static float	GetScreenRightOfWorld(){
		return	screenRight;
	}
	public	static float	GetScreenTopOfWorld(){
		return	screenTop;
	}
	public	static float	GetScreenBottomOfWorld(){
		return	screenBottom;
	}

	//ベジェ系
	public static void	calc_Spline4( ref Vector3 result, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float cMax, float cTime )
	{
		float	u0, u1, u2, u3; 
		float	work;
		
		// cTime runs from 0 to cMax: at 0 the result is p1, at cMax it is p4, and halfway the
		// weights are 0.125, 0.375, 0.375 and 0.125.
		work = cTime/cMax;
		float	inv_work	= 1 - work;
		u0 = inv_work*inv_work*inv_work;
		u1 = 3 * work * inv_work*inv_work;
		u2 = 3 * work*work * inv_work;
		u3 = work*work*work;

		result.x = p1.x * u0 + p2.x * u1 + p3.x * u2 + p4.x * u3;
		result.y = p1.y * u0 + p2.y * u1 + p3.y * u2 + p4.y * u3;
		result.z = p1.z * u0 + p2.z * u1 + p3.z * u2 + p4.z * u3;
	}
	
	static	int		g_SinCos_num;				// 分割数
	static	float[]	g_SinCos_table;				// SinCosTable

	//! SinCosテーブル初期化(config)
	static void SinCos_init(int num)
	{
		// Holds num+1 cosines over a quarter turn. With 180 the step is half a degree, and the
		// last entry serves an exact right angle.
		g_SinCos_table = new float[num+1];
		g_SinCos_num = num;
		for(int i=0; i<=num; i++){
			g_SinCos_table[i] = Mathf.Cos(i * M_PI / 2 / num);
		}
	}
	
	//! SinCos計算
	public	static	float	t_Cos(float x)
	{
		float	sign = 1;
		if(x < 0){					x = -x;				}
		// Reduces to half-turns in [0, 0.5] using cosine symmetry: 3π/4 becomes 0.25 with a
		// negative sign, giving index 90 and about -0.7071.
		x /= M_PI;
		x -= (int)(x / 2) * 2;
		if(x > 1){					x = 2 - x;			}
		if(x > 0.5f){				x = 1 - x;			sign = -1;}
		
		// Truncates to the lower table entry, with no interpolation.
		int		index = (int)(x*2 * g_SinCos_num);
		return	sign * g_SinCos_table[ index ];
	}
	//! SinCos計算
	public	static	float	t_Sin(float x)
	{
		// Uses sin x = cos(x - π/2).
		return	t_Cos( x - M_PI/2 );
	}
}
