/*
 * Shows one rider's card in the race panel: name, money, avatar, sex icon, power and heart rate.
 * InitUI fills the card once from a UserInfo, and ChangDataUI refreshes power and heart rate as
 * readings arrive. A negative reading shows as a red dash, and the heart-rate icon changes sprite
 * by band.
 */
using UnityEngine;
using UnityEngine.UI;
public class Manager_JumpUI : MonoBehaviour
{
    public RawImage _texture;
    public Image _SexIcon;
    public Image _BpmIcon;
    public Text _name;
    public Text _PowText;
    public Text _BpmText;
    public Text _MoneyText;

    public void InitUI(int id, UserInfo info)
    {
        if (info.pow  < 0)
        {
            _PowText.text = "-";
            _PowText.color = Color.red;
        }
        else
        {
            _PowText.color = Color.white;
            _PowText.text = info.pow.ToString();
        }
        if(info.bpm < 0)
        {
            _BpmText.text = "-";
            _BpmText.color = Color.red;
        }
        else
        {
            _BpmText.color = Color.white;
            _BpmText.text = info.bpm.ToString();
        }
        _name.text = info.name;
        _MoneyText.text = info.money.ToString();
        // id 0 takes the local avatar and any other id takes the opponent's; the loading screen
        // stores both on GameManagerJump, so they must be set first.
        if (id == 0)
        {
            _texture.texture = GameManagerJump.instance.selficon;
        }
        else
        {
            _texture.texture = GameManagerJump.instance.othericon;
        }
        // sex 0 gives the boy icon, and every other value gives the girl icon.
        if (info.sex == 0)
        {
            _SexIcon.sprite = Resources.Load<Sprite>("PubResour/Picture/boy");
        }
        else
        {
            _SexIcon.sprite = Resources.Load<Sprite>("PubResour/Picture/girl");
        }
        // The heart-rate icon starts with the lowest band's sprite until the first reading
        // arrives.
        _BpmIcon.sprite = Resources.Load<Sprite>("Picture/矩形备份 white");
    }

    public void ChangDataUI(int Pow,int Bpm)
    {
        if(Pow < 0)
        {
            _PowText.text = "-";
            _PowText.color = Color.red;
        }
        else
        {
            _PowText.text = Pow.ToString();
            _PowText.color = Color.white;
        }
        if(Bpm < 0)
        {
            _BpmText.text = "-";
            _BpmText.color = Color.red;
        }
        else
        {
            _BpmText.text = Bpm.ToString();
            _BpmText.color = Color.white;
        }
        Power_Chang(Bpm);
    }

    private void Power_Chang(int bpm)
    {
        // Bands by beats per minute: up to 55, 56–75, 76–90, 91–105, 106–120, and above 120. For
        // example, 98 falls in 91–105 and shows the cyan sprite, while a negative reading falls in
        // the first band.
        if (bpm <= 55)
        {
            _BpmIcon.sprite = Resources.Load<Sprite>("Picture/矩形备份 white");
        }
        else if (bpm >= 56 && bpm <= 75)
        {
            _BpmIcon.sprite = Resources.Load<Sprite>("Picture/矩形备份 wathet");
        }
        else if (bpm >= 76 && bpm <= 90)
        {
            _BpmIcon.sprite = Resources.Load<Sprite>("Picture/矩形备份 blue");
        }
        else if (bpm >= 91 && bpm <= 105)
        {
            _BpmIcon.sprite = Resources.Load<Sprite>("Picture/矩形备份 cyan");
        }
        else if (bpm >= 106 && bpm <= 120)
        {
            _BpmIcon.sprite = Resources.Load<Sprite>("Picture/矩形备份 orange");
        }
        else
        {
            _BpmIcon.sprite = Resources.Load<Sprite>("Picture/矩形备份 red");
        }
    }
}
