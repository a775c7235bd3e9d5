/*
 * Drives enemy spawning for a stage as a small state machine run from Update. Awake builds one
 * reusable EnemyGroup per ENEMY_PATTERN slot and a table of spawn rows, each an int array indexed
 * by CREATE_PARAM. EachUpdate hands rows to CreateEnemyGroup one at a time, spawning the next only
 * after the current group is missing or reports it has disappeared. Once GameManager's game time
 * reaches vanguard_enemy_time, it may spawn one pending old boss, then spawns the boss row. After
 * GameManager no longer reports a boss object, it plays an effect and destroys its own GameObject.
 * When GameManager.CAPTURE_FLG is set, all of this is replaced by a loop that builds each boss in
 * turn and saves a screenshot of it.
 */
using UnityEngine;
using System.Collections;

public class EnemyGenerator : MonoBehaviour
{

    /// <summary>
    /// Start keeps the old boss chosen by GameManager only when Random.Range(0, 16) returns 0, a
    /// one-in-16 chance per generator.
    /// </summary>
    private const int OLD_BOSS_APPEAR_RATIO = 16;
    private const int MIDDLE_APPEAR_COUNT = 8;
    private const byte DATA_BIT_TYPE = 24;
    private const byte DATA_BIT_ROUTE = 16;

    public GameObject effectPrefab;
    public GameObject bossAppearPrefab;
    public GameObject[] enemyPrefab;

    protected GameObject stopObject;

    /// <summary>
    /// Seconds that state 1 counts down with Time.deltaTime before spawning the boss row; nothing
    /// in this class resets it, so the wait happens once.
    /// </summary>
    protected float waitTime = 1f;

    /// <summary>
    /// Number of rows in enemyTable, equal to the length of generateparam; the last row, tableMax -
    /// 1, is the boss row.
    /// </summary>
    protected int tableMax;
    /// <summary>
    /// Index of the next row to spawn in state 0; EachUpdate sets it to tableMax - 1 when switching
    /// to the boss.
    /// </summary>
    protected int tableNumber;
    /// <summary>
    /// Spawn rows, each an int array of CREATE_PARAM.MAX entries that CreateEnemyGroup reads by
    /// CREATE_PARAM index.
    /// </summary>
    protected int[][] enemyTable;
    protected int[] enemyTypeTable;

    /// <summary>
    /// One group per ENEMY_PATTERN value, indexed by that value; STG_1_ZAKO and OLD_BOSS rows reuse
    /// these instances through Ready instead of creating new ones.
    /// </summary>
    protected EnemyGroup[] enemies;
    /// <summary>
    /// Group currently on screen, or null between groups; the BOSS kind does not assign it, so it
    /// also stays null while the boss is up.
    /// </summary>
    protected EnemyGroup enemy;
    /// <summary>
    /// 0 cycles regular rows, 1 waits waitTime before the boss, 2 waits for the boss object to
    /// vanish, and 3 has no branch, so EachUpdate then does nothing.
    /// </summary>
    protected int state;

    protected int stageNumber;
    protected int stageNumber_08;
    /// <summary>
    /// Stage number of the old boss that was actually spawned, returned by GetOldBossType; distinct
    /// from old_boss_type, which holds the still-pending type or -1.
    /// </summary>
    protected int old_bossType;
    /// <summary>
    /// Enemy count of the current group, compared with the change in GameManager's death count to
    /// award the group-clear experience; -1 is used when no counted group exists.
    /// </summary>
    protected int enemyNumInGroup;
    /// <summary>
    /// Death count recorded when the previous group ended; the difference from the current count is
    /// the number of kills during the group.
    /// </summary>
    protected int enemyDeathNum;

    protected GameObject itemGeneratorObject;

    /// <summary>
    /// Alternates the end-of-group handling between a forced garbage collection and the spawn of
    /// the next group, so the two never run in the same frame.
    /// </summary>
    protected bool flagGC = false;

    protected Customizer m_CustomizerScript;
    /// <summary>
    /// Single middle-boss group reused by every MIDDLE row; its count comes from ghost_hp in
    /// EachAwake.
    /// </summary>
    protected EnemyGroup m_BossMiddleGroup;
    protected bool m_SpecificAppear_Enemy = false;
    /// <summary>
    /// Seconds the current group has been active; CreateEnemyGroup resets it, and it is read only
    /// for STG_2_ZAKO groups, which are deleted after 15.
    /// </summary>
    protected float m_ActiveTime;
    /// <summary>
    /// Pool that getEnemyPattern draws from with equal chance, so regular rows use only these 8
    /// patterns.
    /// </summary>
    private int[] pattern_table = 
    {
            (int)ENEMY_PATTERN.PATTERN_15,
            (int)ENEMY_PATTERN.PATTERN_16,
            (int)ENEMY_PATTERN.PATTERN_17,
            (int)ENEMY_PATTERN.PATTERN_18,
            (int)ENEMY_PATTERN.PATTERN_11,
            (int)ENEMY_PATTERN.PATTERN_12,
            (int)ENEMY_PATTERN.PATTERN_14,
            (int)ENEMY_PATTERN.PATTERN_10,// ghost
        };

    /// <summary>
    /// ENEMY_KIND of the last group passed to CreateEnemyGroup; EachUpdate uses it to apply the
    /// 15-second limit only to STG_2_ZAKO.
    /// </summary>
    protected int m_order_type;
    /// <summary>
    /// MyMath.t_Sin of a phase that cycles from 0 to π, exposed through getMiddleBossAlpha.
    /// </summary>
    protected float m_middle_boss_alpha;
    private float m_middle_boss_alpha_time;

    /// <summary>
    /// Instance of the OldBossCtrl prefab, created when an OLD_BOSS row spawns.
    /// </summary>
    protected GameObject old_boss_ctrl = null;

    /// <summary>
    /// Slots 0 to 3 hold the EnemyAttack01, EnemyAttackCharge, EnemyAttackGuideShot and
    /// EnemyAttackRing prefabs, loaded in MiddleBoss_ShotInit.
    /// </summary>
    private GameObject[] MiddleBoss_attackPrefab;
    private GameObject MiddleBoss_ExplosionPrefab;
    private GameObject BossCustmizerObject;
    private int g_delay = 0;
    /// <summary>
    /// Called first in Awake, so the getters below return the loaded prefabs once Awake has run;
    /// Resources.Load returns null for a path it cannot find, and the cast keeps that null.
    /// </summary>
    private void MiddleBoss_ShotInit()
    {
        MiddleBoss_attackPrefab = new GameObject[5];
        MiddleBoss_attackPrefab[0] = (GameObject)Resources.Load("Prefab/Attack/EnemyAttack01");

        MiddleBoss_attackPrefab[1] = (GameObject)Resources.Load("Prefab/Attack/EnemyAttackCharge");

        MiddleBoss_attackPrefab[2] = (GameObject)Resources.Load("Prefab/Attack/EnemyAttackGuideShot");
        MiddleBoss_attackPrefab[3] = (GameObject)Resources.Load("Prefab/Attack/EnemyAttackRing");
        MiddleBoss_ExplosionPrefab = (GameObject)Resources.Load("Prefab/Effect/explosion09");
        BossCustmizerObject = GameObject.Find("BossCustmizer");
    }

    /// <summary>
    /// Indexes the array directly, so no must lie in 0..4 and Awake must have run.
    /// </summary>
    public GameObject MiddleBoss_GetShot(int no)
    {

        return MiddleBoss_attackPrefab[no];
    }

    public GameObject GetCustomizerObject()
    {
        return BossCustmizerObject;
    }

    public GameObject GetMiddleBoss_ExplosionPrefab()
    {
        return MiddleBoss_ExplosionPrefab;
    }

    void Awake()
    {
        MiddleBoss_ShotInit();

        old_boss_ctrl = null;
        old_boss_type = -1;

        GameManager.SetEnemyGeneratorClass(this);

        // Hands the prefab list to EnemyGroup before any group is created below.
        EnemyGroup.InitEnemyGroup(enemyPrefab);

        enemies = new EnemyGroup[(int)ENEMY_PATTERN.PATTERN_MAX];
        enemies[(int)ENEMY_PATTERN.PATTERN_00] = new EnemyGroup00();
        enemies[(int)ENEMY_PATTERN.PATTERN_01] = new EnemyGroup01();
        enemies[(int)ENEMY_PATTERN.PATTERN_02] = new EnemyGroup02();
        enemies[(int)ENEMY_PATTERN.PATTERN_03] = new EnemyGroup03();
        enemies[(int)ENEMY_PATTERN.PATTERN_04] = new EnemyGroup04();
        enemies[(int)ENEMY_PATTERN.PATTERN_05] = new EnemyGroup05();
        enemies[(int)ENEMY_PATTERN.PATTERN_06] = new EnemyGroup06();
        enemies[(int)ENEMY_PATTERN.PATTERN_07] = new EnemyGroup07();
        enemies[(int)ENEMY_PATTERN.PATTERN_08] = new EnemyGroup08();
        enemies[(int)ENEMY_PATTERN.PATTERN_09] = new EnemyGroup09();
        enemies[(int)ENEMY_PATTERN.PATTERN_10] = new EnemyGroup10();
        enemies[(int)ENEMY_PATTERN.PATTERN_11] = new EnemyGroup11();
        enemies[(int)ENEMY_PATTERN.PATTERN_12] = new EnemyGroup12();
        enemies[(int)ENEMY_PATTERN.PATTERN_13] = new EnemyGroup13();
        enemies[(int)ENEMY_PATTERN.PATTERN_14] = new EnemyGroup14();
        enemies[(int)ENEMY_PATTERN.PATTERN_15] = new EnemyGroup15();
        enemies[(int)ENEMY_PATTERN.PATTERN_16] = new EnemyGroup16();
        enemies[(int)ENEMY_PATTERN.PATTERN_17] = new EnemyGroup17();
        enemies[(int)ENEMY_PATTERN.PATTERN_18] = new EnemyGroup18();

        enemies[(int)ENEMY_PATTERN.MIDDLE_PATTERN_00] = new EnemyGroupMiddle00();
        enemies[(int)ENEMY_PATTERN.MIDDLE_PATTERN_01] = new EnemyGroupMiddle01();
        enemies[(int)ENEMY_PATTERN.MIDDLE_PATTERN_02] = new EnemyGroupMiddle02();
        enemies[(int)ENEMY_PATTERN.MIDDLE_PATTERN_03] = new EnemyGroupMiddle03();
        enemies[(int)ENEMY_PATTERN.MIDDLE_PATTERN_04] = new EnemyGroupMiddle04();

        // Boss slots are not in numeric order: BOSS_PATTERN_00 holds EnemyGroupBoss07, 02 holds
        // Boss06, and 06 holds Boss00, while 01 and 07 each hold a separate EnemyGroupBoss01
        // instance.
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_00] = new EnemyGroupBoss07();
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_01] = new EnemyGroupBoss01();
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_02] = new EnemyGroupBoss06();
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_03] = new EnemyGroupBoss03();
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_04] = new EnemyGroupBoss04();
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_05] = new EnemyGroupBoss05();
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_06] = new EnemyGroupBoss00();
        enemies[(int)ENEMY_PATTERN.BOSS_PATTERN_07] = new EnemyGroupBoss01();

        // All 32 slots (19 regular, 5 middle, 8 boss) are filled above, so Init and SetId never
        // see null; each group's id is its ENEMY_PATTERN index, for example 19 for
        // MIDDLE_PATTERN_00.
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].Init();
            enemies[i].SetId(i);
        }

        tableNumber = 0;
        EachAwake();

        m_SpecificAppear_Enemy = false;
    }
    protected void Init_EnemyTable()
    {

    }
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so index runs from 0 to 7 and
    /// every entry can be chosen.
    /// </summary>
    protected int getEnemyPattern()
    {
        int index = Random.Range(0, pattern_table.Length);
        return pattern_table[index];
    }
    /// <summary>
    /// Builds one table row per entry of generateparam, which has 8 entries, so tableMax is 8. The last
    /// row (TYPE_E, boss) is spawned only in state 1.
    /// </summary>
    protected virtual void EachAwake()
    {
        // Turns true at the TYPE_D (middle) row, so the B/C rows before it take the first branch
        // below and those after it take the second.
        bool SetBossMiddleFlg = false;
        m_middle_boss_alpha = 0f;
        // Requires a scene object named BossCustmizer that carries a Customizer component.
        GameObject CustomizerObj = GameObject.Find("BossCustmizer");
        m_CustomizerScript = (Customizer)CustomizerObj.GetComponent("Customizer");

        // The middle-boss group is built here rather than in Awake's array and is given the same
        // Customizer used for bosses.
        m_BossMiddleGroup = new boss_middle_group();
        m_BossMiddleGroup.Init();
        ((boss_middle_group)m_BossMiddleGroup).SetBossCustomizer(m_CustomizerScript);

        itemGeneratorObject = GameObject.Find("ItemGenerator");
        if (itemGeneratorObject == null)
        {
            Debug.Log("item: null");
        }

        // Baseline death count, so the first group's kills are measured from the count at stage
        // start.
        enemyDeathNum = GameManager.GetDeathEnemyCount();
        // The -1 sentinel keeps the clear bonus from being given before the first group spawns.
        enemyNumInGroup = -1;

        stageNumber = GameManager.GetStageNumber();
        int[] generateparam = new int[]
        {
            (int)ENEMY_TYPE.TYPE_B,
            (int)ENEMY_TYPE.TYPE_C,
            (int)ENEMY_TYPE.TYPE_B,
            (int)ENEMY_TYPE.TYPE_D,
            (int)ENEMY_TYPE.TYPE_B,
            (int)ENEMY_TYPE.TYPE_C,
            (int)ENEMY_TYPE.TYPE_C,
            (int)ENEMY_TYPE.TYPE_E,
        };

        int ghost_cnt = 10;
        // Becomes the COUNT of the middle row, which CreateEnemyGroup passes to the middle group's
        // Ready.
        int ghost_hp = 2;

        if (stageNumber > 10)
        {
            ghost_cnt = stageNumber % 80;
            if (ghost_cnt > 80)
            {
                ghost_cnt = 80;
            }
            if (GameManager.Get_GameClear_Once())
            {
                ghost_cnt = ghost_cnt / 5;
            }
        }

        // Middle-row count by stage: stage 10 or less keeps 2, stages 11 to 30 get 4, and stages
        // above 30 get 6.
        if (stageNumber > 10)
        {
            if (stageNumber > 30)
            {
                ghost_hp = 6;
            }
            else
            {
                ghost_hp = 4;
            }

            if(GameManager.Get_GameClear_Once())
            {
                ghost_cnt = ghost_cnt/2;
            }
        }
        tableMax = generateparam.Length;
        enemyTable = new int[tableMax][];
        // Each row gets its own zero-filled array, so any field not set below reads as 0 in
        // CreateEnemyGroup.
        for (int i = 0; i < generateparam.Length; i++)
        {
            enemyTable[i] = new int[(int)CREATE_PARAM.MAX];

            switch (generateparam[i])
            {
                case (int)ENEMY_TYPE.TYPE_B:
                case (int)ENEMY_TYPE.TYPE_C:
                    {

                        // The two branches differ only in the unused base count (25 against 40).
                        if (!SetBossMiddleFlg)
                        {
                            enemyTable[i][(int)CREATE_PARAM.STAGE_NO] = stageNumber;
                            enemyTable[i][(int)CREATE_PARAM.KIND] = (int)ENEMY_KIND.STG_1_ZAKO;
                            enemyTable[i][(int)CREATE_PARAM.COUNT] = 25;
                            // Random.Range(0, 11) gives a model index from 0 to 10.
                            enemyTable[i][(int)CREATE_PARAM.MODEL_INDEX] = Random.Range(0, 11);
                            enemyTable[i][(int)CREATE_PARAM.PATTERN_INDEX] = getEnemyPattern();

                            // Below stage 50 the count is stageNumber / 20 + 20 in integer
                            // division, so stage 45 gives 22. From stage 50 on, the base count is
                            // halved instead, giving 12 for rows before the middle row and 20 for
                            // rows after it.
                            if (stageNumber < 50)
                            {
                                enemyTable[i][(int)CREATE_PARAM.COUNT] = stageNumber / 20 + 20;

                            }
                            else
                            {
                                enemyTable[i][(int)CREATE_PARAM.COUNT] = enemyTable[i][(int)CREATE_PARAM.COUNT] / 2;
                            }

                            // Rows that drew PATTERN_14 always use model index 10.
                            if (enemyTable[i][(int)CREATE_PARAM.PATTERN_INDEX] == (int)ENEMY_PATTERN.PATTERN_14)
                            {
                                enemyTable[i][(int)CREATE_PARAM.MODEL_INDEX] = 10;
                            }

                        }
                        else
                        {
                            enemyTable[i][(int)CREATE_PARAM.STAGE_NO] = stageNumber;
                            enemyTable[i][(int)CREATE_PARAM.KIND] = (int)ENEMY_KIND.STG_1_ZAKO;
                            enemyTable[i][(int)CREATE_PARAM.COUNT] = 40;
                            enemyTable[i][(int)CREATE_PARAM.MODEL_INDEX] = Random.Range(0, 11);
                            enemyTable[i][(int)CREATE_PARAM.PATTERN_INDEX] = getEnemyPattern();

                            if (stageNumber < 50)
                            {
                                enemyTable[i][(int)CREATE_PARAM.COUNT] = stageNumber / 20 + 20;

                            }
                            else
                            {
                                enemyTable[i][(int)CREATE_PARAM.COUNT] = enemyTable[i][(int)CREATE_PARAM.COUNT] / 2;
                            }

                            if (enemyTable[i][(int)CREATE_PARAM.PATTERN_INDEX] == (int)ENEMY_PATTERN.PATTERN_14)
                            {
                                enemyTable[i][(int)CREATE_PARAM.MODEL_INDEX] = 10;
                            }
                        }

                        break;

                    }
                case (int)ENEMY_TYPE.TYPE_D:
                    {
                        // Middle row: COUNT carries ghost_hp into CreateEnemyGroup's MIDDLE
                        // branch, which calls Ready with model index -1.
                        enemyTable[i][(int)CREATE_PARAM.STAGE_NO] = stageNumber;
                        enemyTable[i][(int)CREATE_PARAM.KIND] = (int)ENEMY_KIND.MIDDLE;
                        enemyTable[i][(int)CREATE_PARAM.COUNT] = ghost_hp;
                        SetBossMiddleFlg = true;
                    }
                    break;

                case (int)ENEMY_TYPE.TYPE_E:
                    {

                        // The boss row needs only the stage number, which CreateEnemyGroup passes
                        // to the Customizer's build_boss.
                        enemyTable[i][(int)CREATE_PARAM.STAGE_NO] = stageNumber;
                        enemyTable[i][(int)CREATE_PARAM.KIND] = (int)ENEMY_KIND.BOSS;

                    }
                    break;

                case (int)ENEMY_TYPE.TYPE_F:
                    {

                        int num = stageNumber;
                        stageNumber = stageNumber % 8;
                        enemyTable[i][(int)CREATE_PARAM.STAGE_NO] = stageNumber % 8;
                        enemyTable[i][(int)CREATE_PARAM.MODEL_INDEX] = ((int)ENEMY_TYPE.OLD_BOSS_1 + stageNumber);
                        enemyTable[i][(int)CREATE_PARAM.KIND] = (int)ENEMY_KIND.OLD_BOSS;
                        enemyTable[i][(int)CREATE_PARAM.PATTERN_INDEX] = ((int)ENEMY_PATTERN.BOSS_PATTERN_00 + (stageNumber + 1) % 8);
                        enemyTable[i][(int)CREATE_PARAM.COUNT] = 1;
                        stageNumber = num;
                        break;

                    }

            }

        }
    }


    // Update is called once per frame
    void Update()
    {
        EachUpdate();
    }

    public float getMiddleBossAlpha()
    {
        return m_middle_boss_alpha;
    }

    /// <summary>
    /// Runs after Awake and decides once per generator whether an old boss is pending.
    /// </summary>
    void Start()
    {
        GameManager.OldBoss_Initalize();
        old_boss_type = GameManager.OldBoss_GetType();
        if (Random.Range(0, OLD_BOSS_APPEAR_RATIO) != 0)
        {
            old_boss_type = -1;
        }

    }
    /// <summary>
    /// Called every frame from Update. Only state 0 reads the table, and its spawn logic runs only
    /// on frames where the current group is missing or its Update returns false.
    /// </summary>
    protected virtual void EachUpdate()
    {
        // Capture mode skips all spawning and alpha updates and only steps the boss screenshot
        // loop.
        if (GameManager.CAPTURE_FLG)
        {
            debug_boss_check();
            return;
        }
        // The phase grows 0.005 per frame and wraps after passing π, so one cycle takes about 629
        // frames (π / 0.005 ≈ 628.3).
        m_middle_boss_alpha_time += 0.005f;
        if (m_middle_boss_alpha_time > Mathf.PI)
        {
            m_middle_boss_alpha_time = 0f;
        }
        m_middle_boss_alpha = MyMath.t_Sin(m_middle_boss_alpha_time);

        if (state == 0)
        {
            // STG_2_ZAKO groups are deleted after 15 seconds of activity, and the frame ends
            // there.
            if (m_order_type == (int)ENEMY_KIND.STG_2_ZAKO)
            {
                m_ActiveTime += Time.deltaTime;
                if (m_ActiveTime > 15)
                {
                    enemy.DeleteEnemyGroup();

                    m_ActiveTime = 0;
                    return;
                }
            }
            if (enemy == null ||
                 !enemy.Update()
               )
            {

                bool debugflg = false;
                if (GameManager.CAPTURE_FLG)
                {
                    debug_boss_check();
                    return;
                }

                if (debugflg)
                {
                    UpdateDebug();
                    return;
                }
                // A group that still exists but has disappeared counts as finished too.
                if (enemy == null || enemy != null && enemy.IsDisappearEnemy())
                {
                    // After a group ends, the first pass through here only collects garbage; the
                    // next pass that reaches this point handles the bonus and spawns.
                    if (flagGC == true)
                    {
                        System.GC.Collect();
                        flagGC = false;
                    }
                    else
                    {
                        flagGC = true;

                        int num = GameManager.GetDeathEnemyCount();

                        // The bonus is given only when the kills since the last group equal the
                        // group's size. For example, a 20-enemy group while the death count goes
                        // from 100 to 120.
                        if (enemyNumInGroup == num - enemyDeathNum)
                        {
                            GameManager.AddExperience(GameManager.EXP.ZAKO);
                        }
                        enemyDeathNum = num;


                        enemy = null;
                        // Past vanguard_enemy_time the regular rotation stops. A pending old boss
                        // spawns first, and only once, because old_boss_type is reset to -1
                        // afterwards.
                        if (GameManager.GetGameTime() >= GameManager.vanguard_enemy_time)
                        {
                            if (old_boss_type != -1)
                            {
                                int[][] t_param2 = new int[1][];
                                t_param2[0] = new int[(int)CREATE_PARAM.MAX];
                                t_param2[0][(int)CREATE_PARAM.STAGE_NO] = old_boss_type % 8;
                                // For example, old_boss_type 0 gives model OLD_BOSS_1 and pattern
                                // BOSS_PATTERN_01, while type 7 wraps to BOSS_PATTERN_00, which
                                // holds EnemyGroupBoss07.
                                t_param2[0][(int)CREATE_PARAM.MODEL_INDEX] = ((int)ENEMY_TYPE.OLD_BOSS_1 + old_boss_type);
                                t_param2[0][(int)CREATE_PARAM.KIND] = (int)ENEMY_KIND.OLD_BOSS;
                                t_param2[0][(int)CREATE_PARAM.PATTERN_INDEX] = ((int)ENEMY_PATTERN.BOSS_PATTERN_00 + (old_boss_type + 1) % 8);
                                t_param2[0][(int)CREATE_PARAM.COUNT] = 1;
                                CreateEnemyGroup(t_param2[0]);
                                old_boss_type = -1;
                            }
                            else
                            {
                                // Points at the boss row, the TYPE_E entry, and hands control to
                                // state 1.
                                tableNumber = tableMax - 1;
                                state = 1;
                            }
                        }
                        else if (tableNumber < tableMax - 1)
                        {
                            // Before the time limit, rows 0 to tableMax - 2 are spawned in order;
                            // the boss row is reached only through state 1.
                            CreateEnemyGroup(enemyTable[tableNumber]);
                            tableNumber++;
                        }
                        else
                        {
                            tableNumber = 0;
                            CreateEnemyGroup(enemyTable[tableNumber]);
                        }

                    }
                }
            }
        }
        else if (state == 1)
        {
            // The wait starts from the first frame spent in state 1.
            waitTime -= Time.deltaTime;
            if (waitTime <= 0f)
            {

                // tableNumber is tableMax - 1 here, so this spawns the boss row;
                // CreateEnemyGroup's BOSS branch leaves enemy unset.
                CreateEnemyGroup(enemyTable[tableNumber]);
                tableNumber++;

                GameManager.SetBossAppearFlag();
                Instantiate(bossAppearPrefab);
                state++;
                enemyNumInGroup = -1;
            }
        }
        else if (state == 2)
        {
            // Ends the generator once GameManager no longer reports a boss object; the effect is
            // spawned before this GameObject is destroyed.
            if (GameManager.GetBossObject() == null)
            {

                Instantiate(effectPrefab);

                Destroy(gameObject);
                // Moves to state 3, which has no branch, so the frame before Unity carries out the
                // Destroy runs no more logic.
                state++;
            }
        }
    }

    private void UpdateDebug()
    {
        if (debug_mode.active_flg())
        {
            debug_mode.update();
            if (!debug_mode.active_flg())
            {
                int[] t_debug_param = debug_mode.result_table();
                int t_enemy_no = -1;
                int t_stage_no = -1;

                int t_enemy_pattern = -1;
                int t_enemy_count = -1;
                int t_enemy_ghost_type = -1;

                int t_gorup_kind = 0;
                switch (t_debug_param[0])
                {
                    case 0:
                        t_enemy_no = enemyTable[tableNumber][0];
                        t_enemy_ghost_type = t_debug_param[2];
                        t_enemy_count = t_debug_param[1];
                        debug_boss_mode = false;
                        t_gorup_kind = (int)ENEMY_KIND.STG_2_ZAKO;
                        break;
                    case 1:
                        t_enemy_no = enemyTable[tableNumber][0];
                        t_enemy_pattern = t_debug_param[3];

                        t_stage_no = t_debug_param[4];
                        t_gorup_kind = (int)ENEMY_KIND.STG_1_ZAKO;
                        break;
                    case 2:
                        t_gorup_kind = (int)ENEMY_KIND.BOSS;
                        debug_boss_mode = true;
                        m_CustomizerScript.build_boss(t_debug_param[5]);
                        break;
                    case 3:
                        t_gorup_kind = (int)ENEMY_KIND.BOSS;
                        debug_boss_mode = true;
                        m_CustomizerScript.build_boss(t_debug_param[5]);
                        GameObject obj = GameObject.Find("center_core_C");
                        obj.SetActiveRecursively(true);
                        break;
                }

                int[] t_param = new int[(int)CREATE_PARAM.MAX];
                {
                    t_param[(int)CREATE_PARAM.STAGE_NO] = t_debug_param[5];
                    t_param[(int)CREATE_PARAM.KIND] = t_gorup_kind;

                    t_param[(int)CREATE_PARAM.COUNT] = t_stage_no;
                    t_param[(int)CREATE_PARAM.GHOST_PATTERN] = t_enemy_count;

                    t_param[(int)CREATE_PARAM.GROUP_PATTERN] = t_enemy_ghost_type;
                    t_param[(int)CREATE_PARAM.MODEL_INDEX] = t_enemy_no;

                    t_param[(int)CREATE_PARAM.PATTERN_INDEX] = t_enemy_pattern;
                }
                CreateEnemyGroup(t_param);


                g_delay = 60;

            }
            return;
        }

        if (debug_boss_mode)
        {
            GameObject obj = GameObject.Find("center_core_C");
            if (obj == null)
            {
                g_delay--;
                if (g_delay <= 0)
                {
                    g_delay = 0;
                }
                if (g_delay == 0)
                {
                    debug_mode.wakeup();
                }

            }
        }
        else if (enemy == null || (enemy != null && enemy.IsDisappearEnemy()))
        {
            g_delay--;
            if (g_delay <= 0)
            {
                g_delay = 0;
            }
            if (g_delay == 0)
            {
                debug_mode.wakeup();
            }
        }
    }

    /// <summary>
    /// Dispatches on the row's KIND; param needs at least CREATE_PARAM.MAX entries. STG_2_ZAKO
    /// builds a fresh group; STG_1_ZAKO, MIDDLE and OLD_BOSS reuse a shared instance through Ready;
    /// BOSS only asks the Customizer to build the boss.
    /// </summary>
    private void CreateEnemyGroup(int[] param)
    {
        int param_stage_no = param[(int)CREATE_PARAM.STAGE_NO];
        int param_stage_kind = param[(int)CREATE_PARAM.KIND];
        int param_pattern_index = param[(int)CREATE_PARAM.PATTERN_INDEX];
        int param_model_index = param[(int)CREATE_PARAM.MODEL_INDEX];

        int param_count = param[(int)CREATE_PARAM.COUNT];
        int param_ghost_type = param[(int)CREATE_PARAM.GHOST_PATTERN];
        int param_group_pattern = param[(int)CREATE_PARAM.GROUP_PATTERN];
        switch (param_stage_kind)
        {
            case (int)ENEMY_KIND.STG_2_ZAKO:
                {
                    switch (param_group_pattern)
                    {
                        // Any GROUP_PATTERN outside 1 to 3 falls through to default and builds
                        // Enemy_Compliance_Group_00.
                        default:
                        case 0:
                            enemy = new Enemy_Compliance_Group_00();
                            break;
                        case 1:
                            enemy = new Enemy_Compliance_Group_01();
                            break;
                        case 2:
                            enemy = new Enemy_Compliance_Group_02();
                            break;
                        case 3:
                            enemy = new Enemy_Compliance_Group_03();
                            break;
                    }
                    enemy.Init();
                    enemy.SetId(0);
                    enemy.SetGhostType(param_ghost_type);
                    enemy.Ready(param_model_index, param_count);
                    // Stored for the group-clear bonus check in EachUpdate.
                    enemyNumInGroup = enemy.EnemyAllNum();
                }
                break;
            case (int)ENEMY_KIND.STG_1_ZAKO:
                // PATTERN_INDEX must be a valid index into enemies, and the same group object is
                // reused whenever that pattern comes up again.
                enemy = enemies[param_pattern_index];
                enemy.Ready(param_model_index, param_count);
                enemyNumInGroup = enemy.EnemyAllNum();
                break;
            case (int)ENEMY_KIND.MIDDLE:
                enemy = m_BossMiddleGroup;
                // The middle group always gets model index -1, and its count comes from the row's
                // COUNT (ghost_hp).
                enemy.Ready(-1,param_count);
                enemyNumInGroup = enemy.EnemyAllNum();
                break;
            case (int)ENEMY_KIND.BOSS:
                // BOSS does not touch enemy or enemyNumInGroup; state 2 tracks the boss through
                // GameManager.GetBossObject instead.
                m_CustomizerScript.build_boss(param_stage_no);

                break;
            case (int)ENEMY_KIND.OLD_BOSS:
                old_bossType = param_stage_no;
                enemy = enemies[param_pattern_index];
                // Old-boss groups are readied with the model index only.
                enemy.Ready(param_model_index);
                enemyNumInGroup = enemy.EnemyAllNum();
                old_boss_ctrl = (Instantiate((GameObject)Resources.Load("Prefab/Other/OldBossCtrl")) as GameObject);
                break;
        }

        // Recorded for every kind, so the 15-second limit check and its timer always follow the
        // group created last.
        m_order_type = param_stage_kind;
        m_ActiveTime = 0;
    }


    public int GetTableNumber()
    {
        return tableNumber;
    }

    public int GetOldBossType()
    {
        return old_bossType;
    }

    /// <summary>
    /// Disables this component for 2 seconds through the Wait coroutine. While disabled, Unity does
    /// not call Update, so spawning pauses, but the coroutine keeps running and re-enables the
    /// component.
    /// </summary>
    public void WaitGenerator()
    {
        StartCoroutine("Wait");
    }

    public IEnumerator Wait()
    {
        enabled = false;
        yield return new WaitForSeconds(2f);
        enabled = true;
    }

    public void Set_CautionMark(Vector3 pos)
    {
    }

    /// <summary>
    /// Field indices of a spawn row; MAX (7) is the row length.
    /// </summary>
    public enum CREATE_PARAM
    {
        STAGE_NO,
        KIND,
        COUNT,
        GHOST_PATTERN,
        GROUP_PATTERN,
        MODEL_INDEX,
        PATTERN_INDEX,
        MAX,
    };
    /// <summary>
    /// Selects the branch taken in CreateEnemyGroup.
    /// </summary>
    public enum ENEMY_KIND
    {
        STG_2_ZAKO,
        STG_1_ZAKO,
        MIDDLE,
        BOSS,
        OLD_BOSS,
        MAX,
    };
    /// <summary>
    /// Index into enemies: regular patterns are 0 to 18, middle 19 to 23, boss 24 to 31, and
    /// PATTERN_MAX (32) is the array length.
    /// </summary>
    public enum ENEMY_PATTERN
    {
        PATTERN_00,
        PATTERN_01,
        PATTERN_02,
        PATTERN_03,
        PATTERN_04,
        PATTERN_05,
        PATTERN_06,
        PATTERN_07,
        PATTERN_08,
        PATTERN_09,
        PATTERN_10,
        PATTERN_11,
        PATTERN_12,
        PATTERN_13,
        PATTERN_14,
        PATTERN_15,
        PATTERN_16,
        PATTERN_17,
        PATTERN_18,

        MIDDLE_PATTERN_00,
        MIDDLE_PATTERN_01,
        MIDDLE_PATTERN_02,
        MIDDLE_PATTERN_03,
        MIDDLE_PATTERN_04,

        BOSS_PATTERN_00,
        BOSS_PATTERN_01,
        BOSS_PATTERN_02,
        BOSS_PATTERN_03,
        BOSS_PATTERN_04,
        BOSS_PATTERN_05,
        BOSS_PATTERN_06,
        BOSS_PATTERN_07,

        PATTERN_MAX,
    };
    /// <summary>
    /// OLD_BOSS_1 has the value 17 and is the base of the old-boss model index.
    /// </summary>
    public enum ENEMY_TYPE
    {
        TYPE_B,
        TYPE_C,
        TYPE_D,
        TYPE_E,
        TYPE_F,
        TYPE_G,
        TYPE_H,
        TYPE_I,
        TYPE_J,
        TYPE_K,
        TYPE_L,
        TYPE_GOAST_J,
        MIDDLE_1,
        MIDDLE_2,
        MIDDLE_3,
        MIDDLE_4,
        MIDDLE_5,
        OLD_BOSS_1,
        OLD_BOSS_2,
        OLD_BOSS_3,
        OLD_BOSS_4,
        OLD_BOSS_5,
        OLD_BOSS_6,
        OLD_BOSS_7,
        OLD_BOSS_8,
        MAX,

    };
    public enum ENEMY_TYPE_OLDBOSS
    {
        TYPE_1,
        TYPE_2,
        TYPE_3,
        TYPE_4,
        TYPE_5,
        TYPE_6,
        TYPE_7,
        TYPE_8,
    };

    protected bool debug_boss_mode = false;
    /// <summary>
    /// Old boss type still pending for this generator, or -1; set in Start and cleared once the old
    /// boss spawns.
    /// </summary>
    protected int old_boss_type = -1;

    private int generate_wait = 0;

    private int stage_no = 0;
    private int generate_cnt = 3;
    private bool update_flg=false;
    private string fname;
    private bool boss_check_init_flg = false;
    /// <summary>
    /// On its first call this resets stage_no and sets the output path. Each time update_flg is
    /// set, it removes the current center core, builds the boss for stage_no, starts Capture and
    /// advances stage_no. Capture sets update_flg again, so the next boss is built only after the
    /// previous screenshot is written.
    /// </summary>
    private void debug_boss_check()
    {
        if (!boss_check_init_flg)
        {
            stage_no = 0;
            update_flg = true;
            // File name prefix in a capture folder next to the project's data folder; Capture
            // appends the number and extension.
            fname = Application.dataPath + "/../capture/Boss";
			boss_check_init_flg = true;
        }
        if (update_flg)
        {
			{
                GameObject obj = GameObject.Find("center_core_C");
                Destroy(obj);
                m_CustomizerScript.build_boss(stage_no);
                update_flg = false;
				StartCoroutine ("Capture");
                stage_no++;
            }
        }
    }

    private System.Collections.IEnumerator Capture()
    {
        // Reading the screen with ReadPixels needs the frame fully rendered, hence the wait for
        // end of frame.
        yield return new WaitForEndOfFrame();

        Debug.Log("FNAME[ " + fname + stage_no + ".png ]");
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 texture the size of the screen, without mipmaps.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        tex.Apply();

        byte[] bytes = tex.EncodeToPNG();

        Destroy(tex);
        // stage_no was advanced right after build_boss, so subtracting 1 names the file after the
        // boss on screen; the first boss is saved as Boss0000.png.
        int w_stage_no = stage_no - 1;
        string str_stage = w_stage_no.ToString("D4");
        System.IO.File.WriteAllBytes(fname + str_stage + ".png", bytes);
        // After this short pause, update_flg lets debug_boss_check build the next boss.
        yield return new WaitForSeconds(0.2f);
        update_flg = true;
    }
}
