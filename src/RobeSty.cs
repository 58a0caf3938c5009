/*
 * Fills a result panel's gold and sweat texts. A styid of -1 shows plain amounts, and any other
 * styid shows them as "+" rewards.
 */
using UnityEngine.UI;
using UnityEngine;


public class RobeSty : MonoBehaviour
{
    public Text moneyText;
    public Text hanText;
    public void GetValueText(int styid,int money,int han)
    {
        if (styid == -1)//则加载雷点
        {
            moneyText.text = "金币         " + money.ToString(); 
            hanText.text = "汗水奖励  " + han.ToString();
        }
        else
        {
            moneyText.text = "金币奖励 +" + money.ToString();
            hanText.text = "汗水奖励 +" + han.ToString();
        }
    }
}
