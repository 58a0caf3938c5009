/*
 * Drives one digit box of the password entry. Settings grabs the child TMP_Text, and Update fades
 * that text's alpha each frame. While selected, the box shows a "|" caret and the alpha cycles
 * down and up, so it blinks. When unselected, alpha rises to 1 and holds. PasswordManager writes
 * digits through the SetTextValue overloads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class PasswordInputFieldController : MonoBehaviour
{
    private void Awake()
    {
        Settings();
    }

    private void Settings()
    {
        textMesh = this.gameObject.GetComponentInChildren<TMP_Text>();
        image = this.gameObject.GetComponent<Image>();
    }

    TMP_Text textMesh;
    Image image;
    public int inputFieldIndex = 0;

    private void Start()
    {
        Init();
    }

    private void Init()
    {

    }

    private void Update()
    {
        UpdateTextFlash();
    }
    /// <summary>
    /// Alpha changes 1 per second, so rising from 0 past 0.9 and falling back below 0.1 take about
    /// 0.9 s each.
    /// </summary>
    const float flashSpeed = 1;
    Color baseColor = Color.black;
    void UpdateTextFlash()
    {
        if (isUpColorAlpha == true)
        {
            if (baseColor.a > 0.9f)
            {
                baseColor.a = 1;

                if (isTextFlash == true)
                {
                    isUpColorAlpha = false;
                }
            }
            else
            {
                baseColor.a += flashSpeed * Time.deltaTime;
            }
        }
        else
        {
            if (baseColor.a < 0.1f)
            {
                baseColor.a = 0;
                isUpColorAlpha = true;
            }
            else
            {
                baseColor.a -= flashSpeed * Time.deltaTime;
            }
        }
        

        textMesh.color = baseColor;
    }
    /// <summary>
    /// inputFieldIndex is 1-based: field 1 reads pass[0]. A string shorter than the index throws.
    /// </summary>
    public void UpdatePasswordInputField(string pass)
    {
        SetTextValue(pass[inputFieldIndex - 1]);
    }

    #region SetTextValue
    public void SetTextValue(int number)
    {
        // PasswordManager passes -1 for an empty field, which blanks the box.
        if (number < 0)
        {
            textMesh.text = "";
            return;
        }
        textMesh.text = number.ToString();
    }
    public void SetTextValue(char _char)
    {
        textMesh.text = _char.ToString();
    }
    public void SetTextValue(string _str)
    {
        textMesh.text = _str;
    }
    #endregion

    bool isUpColorAlpha = true;
    bool isTextFlash = false;
    public void SetSelectStatus(bool isSelected)
    {

        if (isSelected == true)
        {
            textMesh.text = "|";
            isTextFlash = true;
        }
        else
        {
            // Only the caret is cleared; a digit already in the box stays.
            if (textMesh.text == "|")
            {
                textMesh.text = "";
            }
            // Alpha jumps to 1, and with isTextFlash off the fade holds it there instead of
            // turning down.
            isUpColorAlpha = true;
            baseColor.a = 1;
            isTextFlash = false;
        }
    }
}
