// Part of the engine stand-in: TextMesh Pro's text components (TMPro), keeping their text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get => m_text; set { if (m_text == (value ?? "")) return; m_text = value ?? ""; SetDirty(); } }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
