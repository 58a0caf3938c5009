/*
 * Shows one numbered track marker: Init sets a grey circle and a one-based label, and CloseUI
 * hides both when a rider finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointMSG : MonoBehaviour
{
    public Image bgimage;
    public Text numText;
    PointType type;
    public void Init(PointType type, int num) 
    {
        this.type = type;
        bgimage.sprite = Resources.Load<Sprite>("Jump/Picture/灰色圆");
        numText.text = (num+1).ToString();
    }

    public void CloseUI()
    {
        bgimage.gameObject.SetActive(false);
        numText.gameObject.SetActive(false);
    }

    
}
