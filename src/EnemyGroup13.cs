/// <summary>
/// Pattern 13 of EnemyGenerator's table. Only the debug menu (switched off) could start it, so the
/// generator only creates it and gives it Init and SetId: it keeps the base class's empty wave.
/// </summary>
public class EnemyGroup13 : EnemyGroup
{
}
