using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Derives from MonoBehaviour, so instances must be attached to a GameObject rather than created
/// with new.
/// </summary>
[System.Serializable]
public class PropJsonDate : MonoBehaviour
{
    public string id;//怪物ID
    public string releasetype;//类型
    public string ftpmin;//释放位置在玩家前方的最小距离
    public string ftpmax;//释放位置在玩家前方的最大距离
    public string releasetime;//释放时间，单位：秒
    public string continuetime;//技能持续时间
    public string cdtime;//技能冷却时间
    public string itemname;//技能图标
    public string dmg;//技能伤害
}
