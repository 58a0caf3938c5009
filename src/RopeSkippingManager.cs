using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The rope-skipping scene's manager: holding it makes a scene the rope-skipping scene (it sets
/// Global.isRopeSkippingMode on waking, before GameManager reads it). Flutter feeds it the jumpers
/// with UpdateJumpInfo: records "na#id#se#cc#count" joined by "&amp;", id "self" being the user's own
/// jumper. Each record's jumper is made by sex through the pool, in a row along this object, and
/// driven towards its count; jumpInfoIndex counts the messages (0 before the first). A jumper that
/// the latest message no longer names is removed (CheckZombie).
/// </summary>
public class RopeSkippingManager : MonoBehaviour
{
    public static RopeSkippingManager instance;

    public int jumpInfoIndex;
    public bool isUseDevice;

    const float jumperSpacing = 1.5f;
    Dictionary<string, Jumper> jumpers_Dictionary = new Dictionary<string, Jumper>();
    string jumpInfoKeys = "";

    void Awake()
    {
        instance = this;
        Global.isRopeSkippingMode = true;
    }

    public void UpdateJumpInfo(string message)
    {
        string[] records = Regex.Split(message, Global.messageSplit, Global.regexOptions);
        jumpInfoKeys = "";
        for (int i = 0; i < records.Length; i++)
        {
            string[] info = Regex.Split(records[i], Global.infoSplit, Global.regexOptions);
            bool isPlayer = info[1] == "self";
            string se = info[2] == "null" ? "0" : info[2];
            string key = isPlayer ? "Player" : "Jumper-" + se + "-" + info[1];
            jumpInfoKeys += key + "｜";
            if (!jumpers_Dictionary.ContainsKey(key))
            {
                Vector3 position = transform.position + transform.right * (i - (records.Length - 1) / 2f) * jumperSpacing;
                GameObject jumper = ObjectPoolMag._instance.Get(ExerciseType.Rope_skipping + (isPlayer ? "/Player_" : "/NPC_") + se, position, transform.rotation, isPlayer ? "" : "Rope_skipping_" + se);
                jumper.transform.parent = transform;
                jumper.name = key;
                jumper.GetComponentInChildren<FlagController>().SetName(info[0]);
                jumper.GetComponentInChildren<FlagController>().SetFlag(info[3]);
                jumpers_Dictionary.Add(key, jumper.GetComponent<Jumper>());
                jumpers_Dictionary[key].UpdateSe(se);
            }
            jumpers_Dictionary[key].UpdateCount((int)float.Parse(info[4]));
        }
        jumpInfoIndex++;
    }

    public void CheckZombie(string _se, string _key)
    {
        if (!jumpInfoKeys.Contains(_key + "｜") && jumpers_Dictionary.ContainsKey(_key))
        {
            ObjectPoolMag._instance.Return(jumpers_Dictionary[_key].gameObject, "Rope_skipping_" + _se);
            jumpers_Dictionary.Remove(_key);
        }
    }
}
