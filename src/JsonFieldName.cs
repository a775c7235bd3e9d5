/*
 * Holds string constants naming the fields of JSON data, grouped by topic: user and reward info,
 * prizes, presents, rankings, achievements, gacha, weapons, stage selection, friend scores and
 * raid boss. Callers look fields up by these names instead of writing the literal keys themselves.
 * Being const, each value is copied into calling code at compile time, so changing one needs every
 * caller rebuilt.
 */
using P31RestKit;

public static class JsonFieldName
{
    public const string RETURN_CODE = "return_code";
    public const string USER_ID = "user_id";
    public const string USER_NAME = "user_name";
    public const string REWARD = "reward";
    public const string NEWS = "news";
    public const string USER_PRIZE_ID = "user_prize_id";
    public const string PRIZE_KIND = "prize_kind";
    public const string PRIZE_LIST = "prize_list";
    public const string PRIZE_RANK_KIND = "rank_kind";
    public const string PRIZE_TIME = "prize_time";
    /// <summary>
    /// The key item_id is shared with PRESENT_ITEM_ID and RAIDBOSS_ITEMNO, so all three resolve to
    /// the same field name; changing one value here splits them apart.
    /// </summary>
    public const string PRIZE_ITEM_ID = "item_id";

    public const string PRESENT_LIST = "present_list";
    public const string PRESENT_ID = "present_id";
    public const string PRESENT_ITEM_ID = "item_id";

    public const string PLAY_RANK = "play_rank";
    public const string PLAY_RANK_LIST = "play_rank_list";
    public const string SCORE_RANK = "score_rank";
    public const string SCORE_RANK_LIST = "score_rank_list";
    public const string EXP_RANK = "exp_rank";
    public const string EXP_RANK_LIST = "exp_rank_list";
    public const string WEAPON_RANK = "weapon_rank";
    public const string WEAPON_RANK_LIST = "weapon_rank_list";
    public const string OFFENS_RANK = "offens_rank";
    public const string OFFENS_RANK_LIST = "offens_rank";
    public const string PLAY_COUNT = "play_count";
    public const string RANK = "rank";
    public const string STAGE_NO = "stage_no";
    public const string TOTAL_ACMENT = "total_acment";
    public const string INVITE_COUNT = "invite_count";
    public const string TOTAL_SCORE = "total_score";
    public const string EXP = "exp";
    public const string EQUIP_WEAPON = "equip_weapon";
    public const string EQUIP_WEAPON_LIST_NO = "equip_weapon_list_no";
    /// <summary>
    /// Maps to the bare key valid, which has no prefix of its own.
    /// </summary>
    public const string NG_WORD_VALID = "valid";
    public const string SERVER_TIME = "server_time";

    public const string REWARD_LIST = "reward_list";
    /// <summary>
    /// The constant name and its key differ: REWARD_ID maps to achieve_id.
    /// </summary>
    public const string REWARD_ID = "achieve_id";
    public const string REWARD_POINT = "point";

    public const string GACHA_LEVEL = "level_gacha";
    /// <summary>
    /// Only the bare key level, distinct from level_gacha above.
    /// </summary>
    public const string GACHA_LEVEL_LEVEL = "level";
    public const string GACHA_IS_OPEN = "is_open";

    public const string WEAPON_NUM = "weapon_num";
    public const string WEAPON_LIST = "weapon_list";

    public const string SELECT_STAGE_NO = "select_stage_no";
    public const string SELECT_GAME_LEVEL = "select_game_level";

    /// <summary>
    /// Shares the value user_name with USER_NAME, so friend score entries and user data use the
    /// same key.
    /// </summary>
    public const string FB_FRIEND_SCORE_LIST_NAME = "user_name";
    public const string FB_FRIEND_SCORE_LIST_SCORE = "score";
    public const string FB_FRIEND_SCORE_LIST_ID = "fb_id";
    public const string FB_FRIEND_SCORE_LIST = "fb_friend_score_list";
    public const string LEVEL_PROGRESS_LIST = "fb_friend_progress_list";
    public const string LEVEL_PROGRESS = "stage_of_progress";
    public const string RAIDBOSS = "raid";
    public const string RAIDBOSS_NO = "boss_no";
    public const string RAIDBOSS_ITEMNO = "item_id";
    public const string RAIDBOSS_HP = "hp_max";

}
