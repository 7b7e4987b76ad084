/// <summary>
/// The hard mothership is a mothership; EnemyScript tells the two apart by this type.
/// </summary>
public class MothershipScriptHard : MothershipScript
{
}
