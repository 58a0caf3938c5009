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
    /// it being processed again every frame.
    /// </summary>
    private void CheckText()
    {
        if (text.text == tex) { return; }

        tex = Regex.Unescape(text.text);
        text.text = tex;
    }
}
