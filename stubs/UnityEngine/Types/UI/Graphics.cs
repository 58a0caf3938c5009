// Part of the engine stand-in: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage); they keep what they would show.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        /// <summary>
        /// Setting a new colour only runs SetDirty's thread check; Unity's Graphic would also mark
        /// its vertices for rebuilding.
        /// </summary>
        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetDirty(); } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set { if (m_Text == (value ?? "")) return; m_Text = value ?? ""; SetDirty(); } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetDirty(); } }
        public float fillAmount { get => m_FillAmount; set { if (m_FillAmount == Mathf.Clamp01(value)) return; m_FillAmount = Mathf.Clamp01(value); SetDirty(); } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set { if (m_Texture == value) return; m_Texture = value; SetDirty(); } }
    }
}
