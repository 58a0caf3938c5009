/*
 * Shows the end-of-game comparison between the user and the rival. ResultUI writes the name,
 * platform count, money and sweat value of each side into eight Text fields. Money arrives already
 * formatted as a string, while the counts are converted with ToString.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultPanel : MonoBehaviour
{
    public Text Self_NameText, Self_MoneyText, Self_DivNumText, Self_SweatText;
    public Text Other_NameText, Other_DivNumText, Other_MoneyText, Other_SweatText;
    public void ResultUI(string selfname, int selfdivnum, string selfmoney, int selfsweattext, string othername, int otherdivnum, string othermoney, int othersweat)
    {
        Self_NameText.text = selfname;
        Self_DivNumText.text = selfdivnum.ToString();
        Self_MoneyText.text = selfmoney;
        Self_SweatText.text = selfsweattext.ToString();

        Other_NameText.text = othername;
        Other_DivNumText.text = otherdivnum.ToString();
        Other_MoneyText.text = othermoney;
        Other_SweatText.text = othersweat.ToString();
    }
}
