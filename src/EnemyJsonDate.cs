/// <summary>
/// All fields, hp and escapetime included, are held as strings.
/// </summary>
[System.Serializable]
public class EnemyJsonDate
{
    public string id;//怪物ID
    public string mapid;//地图ID
    public string monstermodel;//怪物模型
    public string hp;//怪物生命值
    public string escapetime;//逃跑时间段
    public string drop;//掉落
}
