using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

[RequireComponent(typeof(Text))]
public class UGUITextChecker : MonoBehaviour
{
    private string tex = "";

    private Text text;

    private void Awake()
    {
        Settings();
    }

    private void Settings()
    {
        text = GetComponent<Text>();
    }

    private void Start()
    {
        Init();
    }
    private void Init()
    {
    }

    private void Update()
    {
        CheckText();
    }

    /// <summary>
    /// Turns escape sequences in the text into real characters; storing the unescaped result stops
    /// it being processed again every frame. A text with an invalid escape is kept as it is.
    /// </summary>
    private void CheckText()
    {
        if (text.text == tex) { return; }

        try { tex = Regex.Unescape(text.text); }
        catch (System.ArgumentException) { tex = text.text; }
        text.text = tex;
    }
}
