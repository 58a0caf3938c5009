/*
 * Shows the win or lose panels when MSG_GameState arrives, credits the reward and posts the result
 * to the server. A win looks up the drop string under key "1" for a boss or "2" otherwise, splits
 * it on '|' and ':' into one flat list, and reads odd entries as amounts for gold, missiles and
 * lasers. The gold is added to a running total and sent to Flutter. Update hides all panels five
 * seconds after a result, and the subscription lasts from OnEnable to OnDisable, which also stops
 * any pending upload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class GameState : MonoBehaviour
{
    /// <summary>
    /// 游戏状态单例
    /// </summary>
    private static GameState instance;
    /// <summary>
    /// 失败面板
    /// </summary>
    public Transform LosePanel;
    /// <summary>
    /// 胜利面板
    /// </summary>
    public Transform WinPanel;
    /// <summary>
    /// 金币增加数字文本
    /// </summary>
    public Text WinMoneyNumText;
    /// <summary>
    /// 游戏状态
    /// </summary>
    private bool State;
    /// <summary>
    /// 金币总数量
    /// </summary>
    private int MoneyNum;
    /// <summary>
    /// boss胜利
    /// </summary>
    public Transform BossPanel;
    /// <summary>
    /// 敌人胜利
    /// </summary>
    public Transform EnemyPanel;
    /// <summary>
    /// OSS传过来的初始数据
    /// </summary>
    string drop;
    /// <summary>
    /// 剖析数据，最终产物
    /// </summary>
    List<string> analy = new List<string>();
    /// <summary>
    /// 显示时间
    /// </summary>
    float TimeState = 5;
    /// <summary>
    /// 道具信息
    /// </summary>
    string PropNum;
    /// <summary>
    /// Boss and Enemy panels are not hidden here; only the timer in Update hides them.
    /// </summary>
    private void Awake()
    {
        LosePanel.gameObject.SetActive(false);
        WinPanel.gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        MessageCenter.Instance.Register("MSG_GameState", GameStateChang);
    }
    private void Start()
    {
        instance = this;
    }
    /// <summary>
    /// Registered in OnEnable, after Awake has hidden the panels, so a result sent before Start is
    /// still handled and shown, and again after the object is enabled once more.
    /// </summary>
    private void GameStateChang(MessageData obj)
    {
        // The form is filled in both branches and posted at the end, with rewardsItems only on a
        // win.
        WWWForm form = new WWWForm();
        State = true;
        if (obj.valueBool)
        {
            WinPanel.gameObject.SetActive(true);
            //胜利
            if (obj.enemyType == EnemyType.boss)
            {
                BossPanel.gameObject.SetActive(true);
                drop = RPGModel.instance.GetEnemyMsg("1").drop;
                Debug.Log("初始数据：" + drop);
                // StringAnalysis reuses one list and runs again for each field; a drop of
                // a:100|b:2|c:1 gives six entries, so index 1 is 100, 3 is 2 and 5 is 1.
                BossPanel.GetChild(3).GetComponent<Text>().text = "金币奖励 +" + StringAnalysis(drop)[1];
                BossPanel.GetChild(4).GetComponent<Text>().text = "导弹 +" + StringAnalysis(drop)[3];
                BossPanel.GetChild(6).GetComponent<Text>().text = "激光 +" + StringAnalysis(drop)[5];
                PropNum = drop;
            }
            else
            {
                EnemyPanel.gameObject.SetActive(true);
                // Non-boss enemies read only gold and missiles, so four entries are enough here.
                drop = RPGModel.instance.GetEnemyMsg("2").drop;
                EnemyPanel.GetChild(3).GetComponent<Text>().text = "金币奖励 +" + StringAnalysis(drop)[1];
                EnemyPanel.GetChild(4).GetComponent<Text>().text = "导弹 +" + StringAnalysis(drop)[3];
                PropNum = drop;
            }
            form.AddField("rewardsItems", PropNum);
            form.AddField("win", 1);
            // The gold entry is parsed as an integer, added to the running total and copied into
            // RPGModel.instance.MoneyNum.
            RPGModel.instance.MoneyNum = MoneyNum += int.Parse(StringAnalysis(drop)[1]);
            UnityMessageManager.Instance.SendMessageToFlutter("GameGoldNum:" + MoneyNum);
        }
        else
        {
            LosePanel.gameObject.SetActive(true);
            form.AddField("win", 0);
        }
        // In look mode the result is shown but not posted.
        if (RPGModel.instance.AppState != AppState.look)
        {
            StartCoroutine(RPGModel.instance.SoketLoad(form, -1, null, "/api/joys/game/gameResult", RPGModel.instance.headers));
        }
    }
    /// <summary>
    /// 数据清洗
    /// </summary>
    /// <param name="Msg"></param>
    List<string> StringAnalysis(string Msg)
    {
        Debug.Log(Msg);
        // For a null or empty message the list is returned as the previous call left it.
        if (!string.IsNullOrEmpty(Msg))
        {
            analy.Clear();
            string[] str = Msg.Split('|');
            Debug.Log("数据长度：" + str.Length);
            if (str.Length != 0)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    string[] parts = str[i].Split(':');
                    for (int j = 0; j < parts.Length; j++)
                    {
                        analy.Add(parts[j]);
                    }
                }
            }
        }
        foreach (string item in analy)
        {
            Debug.Log("数据：" + item);
        }
        return analy;
    }
    private void Update()
    {
        if (State)
        {
            // Counts down from 5 seconds; a new result that arrives before it ends does not
            // restart the count.
            TimeState -= Time.deltaTime;
            if (TimeState <= 0)
            {
                WinPanel.gameObject.SetActive(false);
                LosePanel.gameObject.SetActive(false);
                BossPanel.gameObject.SetActive(false);
                EnemyPanel.gameObject.SetActive(false);
                TimeState = 5;
                State = false;
            }
        }
    }
    private void OnDisable()
    {
        MessageCenter.Instance.Remove("MSG_GameState", GameStateChang);
        // Stops a pending result upload when the object is disabled.
        StopAllCoroutines();
        analy.Clear();
    }
}
