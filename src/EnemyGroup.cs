using UnityEngine;

/// <summary>
/// Base of every enemy wave. EnemyGenerator keeps one instance per ENEMY_PATTERN slot, calls Init and
/// SetId once, then for each wave Ready and, every frame, Update until it returns false. A wave is
/// made of enemyGroupNum groups; group i spawns its enemyNum[i] enemies once appearTime[i] seconds
/// have passed since Ready. Every spawned enemy is also written to refEnemyObject[allNum], so the
/// generator can tell when the whole wave is gone.
/// </summary>
public class EnemyGroup
{
	/// <summary>
	/// Slots of refEnemyObject, the size of GameManager's enemy table. allNum is at most 40 (the
	/// compliance groups' cap), so every index used fits.
	/// </summary>
	private const int ENEMY_OBJECT_MAX = 101;

	// 敵のモデル(0～10:ザコ 11:幽霊 17～24:旧ボス)
	public static GameObject[] enemyPrefab;
	// 生成した敵への参照(添字は生成時のallNum)
	public static GameObject[] refEnemyObject;

	// グループ数
	protected int enemyGroupNum;
	// まだ生成していない敵の数
	protected int allNum;
	// グループごとの残り生成数
	protected int[] enemyNum;
	// グループごとのルート
	protected Vector3[][] route;
	// グループごとの出現時間(startTimeからの秒数)
	protected float[] appearTime;
	// グループごとに最後に生成した敵
	protected Enemy[] enemyScript;
	// モデル番号
	protected int enemyType;
	// Readyした時間
	protected float startTime;
	// EnemyGeneratorでの番号。生成した敵のSetIdに渡す
	protected int enemyId;
	// 幽霊の動きの種類
	protected int m_ghost_type;

	/// <summary>
	/// Called once from EnemyGenerator.Awake with the scene's model table. The enemy table starts
	/// empty for each play scene.
	/// </summary>
	public static void InitEnemyGroup(GameObject[] prefabs)
	{
		enemyPrefab = prefabs;
		refEnemyObject = new GameObject[ENEMY_OBJECT_MAX];
	}

	/// <summary>
	/// Subclasses call Instantiate unqualified, as a MonoBehaviour would.
	/// </summary>
	protected static Object Instantiate(Object original)
	{
		return Object.Instantiate(original);
	}

	// 初期化
	public virtual void Init()
	{
	}

	public void SetId(int id)
	{
		enemyId = id;
	}

	public void SetGhostType(int type)
	{
		m_ghost_type = type;
	}

	/// <summary>
	/// Default wave: nothing to spawn until a subclass sets the groups up, so Update ends at once.
	/// </summary>
	public virtual void Ready(int type)
	{
		allNum = 0;
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		startTime = Time.time;
	}

	/// <summary>
	/// The boss and middle groups define only Ready(int); for them the count is fixed and ignored.
	/// </summary>
	public virtual void Ready(int type, int num)
	{
		Ready(type);
	}

	/// <summary>
	/// Spawns one enemy of each group whose appear time has come, per frame, until none is left to
	/// spawn; then returns false.
	/// </summary>
	public virtual bool Update()
	{
		if(allNum <= 0){
			return false;
		}
		for(int i = 0; i < enemyGroupNum; i++){
			if(enemyNum[i] != 0 && appearTime[i] <= Time.time - startTime){
				enemyScript[i] = CreateEnemy(i);
				enemyNum[i]--;
				allNum--;
			}
		}
		return true;
	}

	/// <summary>
	/// Number of enemies the wave spawns; read right after Ready.
	/// </summary>
	public int EnemyAllNum()
	{
		return allNum;
	}

	/// <summary>
	/// True once every enemy spawned by the waves is destroyed (killed or gone off screen).
	/// </summary>
	public bool IsDisappearEnemy()
	{
		for(int i = 0; i < refEnemyObject.Length; i++){
			if(refEnemyObject[i] != null){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Removes the wave: destroys its enemies and spawns no more, so Update ends it.
	/// </summary>
	public void DeleteEnemyGroup()
	{
		for(int i = 0; i < refEnemyObject.Length; i++){
			if(refEnemyObject[i] != null){
				Object.Destroy(refEnemyObject[i]);
			}
		}
		if(enemyNum != null){
			for(int i = 0; i < enemyNum.Length; i++){
				enemyNum[i] = 0;
			}
		}
		allNum = 0;
	}

	/// <summary>
	/// Default spawn: the model flies straight along the group's route.
	/// </summary>
	protected virtual Enemy CreateEnemy(int group)
	{
		Enemy script = CreateEnemyObject();
		script.SetRoute((int)Enemy.MOVE_PATTERN.LINEAR, route[group]);
		script.SetId(enemyId);
		return script;
	}

	/// <summary>
	/// Spawns the model on a route it loops. mode is the attack judge (Enemy.ATTACK_JUDGE).
	/// </summary>
	/// <summary>
	/// Sizes a wave of one enemy per group, each appearing span seconds after the one before,
	/// counted from now; the caller fills route[i].
	/// </summary>
	protected void ReadyOnePerGroup(int type, int count, float span)
	{
		allNum = count;
		enemyGroupNum = count;
		enemyType = type;
		enemyScript = new Enemy[count];
		enemyNum = new int[count];
		appearTime = new float[count];
		route = new Vector3[count][];
		startTime = Time.time;
		for(int i = 0; i < count; i++)
		{
			enemyNum[i] = 1;
			appearTime[i] = span * i;
		}
	}

	protected Enemy CreateEnemyLinearLoop(int movePattern, Vector3[] route, int mode)
	{
		Enemy script = CreateEnemyObject();
		script.SetRoute(movePattern, route, mode, true);
		script.SetId(enemyId);
		return script;
	}

	protected Enemy CreateEnemyBoss(int movePattern, Vector3[] route)
	{
		Enemy script = CreateEnemyObject();
		script.SetRoute(movePattern, route);
		script.SetId(enemyId);
		return script;
	}

	/// <summary>
	/// Instantiates the wave's model and records it under the current allNum, which the caller
	/// lowers after the spawn. An old boss model (EnemyBoss on its root) is also registered as the
	/// old boss and the current boss, which OldBossScene waits for.
	/// </summary>
	protected Enemy CreateEnemyObject()
	{
		GameObject obj = (GameObject)Instantiate(enemyPrefab[enemyType]);
		refEnemyObject[allNum] = obj;
		Enemy script = (Enemy)obj.GetComponent("Enemy");
		// 旧ボスはOldBossSceneへ渡す(パーツではなく本体)
		if(script is EnemyBoss){
			GameManager.Set_OldBossObject(obj);
			GameManager.SetBossObject(obj);
		}
		return script;
	}

	/// <summary>
	/// Fills route[0] from grid points {column, row}.
	/// </summary>
	protected void SetRouteBoss(float[,] pts)
	{
		for(int i = 0; i < pts.GetLength(0); i++){
			route[0][i] = GridToWorld(pts[i, 0], pts[i, 1]);
		}
	}

	/// <summary>
	/// Fills route[g] from the grid points of row g.
	/// </summary>
	protected void SetRouteBoss(float[,,] pts)
	{
		for(int g = 0; g < pts.GetLength(0); g++){
			for(int i = 0; i < pts.GetLength(1); i++){
				route[g][i] = GridToWorld(pts[g, i, 0], pts[g, i, 1]);
			}
		}
	}

	/// <summary>
	/// The grid has square cells a sixth of the screen wide: column 3 is the centre, columns 1 and
	/// 5 the sides; row 0 is the top edge, negative rows are above it and rows grow downward.
	/// </summary>
	private static Vector3 GridToWorld(float column, float row)
	{
		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		float cell = (right - left) / 6.0f;
		return new Vector3(left + column * cell, 0.0f, top - row * cell);
	}
}
