// Part of the engine stand-in: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage, Mask); they keep what they would show.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [SerializeField] protected Material m_Material;
        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material; set => m_Material = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;
        public bool maskable { get => m_Maskable; set => m_Maskable = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        public virtual string text { get => m_Text; set { if (m_Text == (value ?? "")) return; m_Text = value ?? ""; SetDirty(); } }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] Sprite m_Sprite;
        Sprite m_OverrideSprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_PreserveAspect;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetDirty(); } }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }
        public FillMethod fillMethod { get => m_FillMethod; set => m_FillMethod = value; }
        public float fillAmount { get => m_FillAmount; set { if (m_FillAmount == Mathf.Clamp01(value)) return; m_FillAmount = Mathf.Clamp01(value); SetDirty(); } }
        public bool preserveAspect { get => m_PreserveAspect; set => m_PreserveAspect = value; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get => m_Texture; set { if (m_Texture == value) return; m_Texture = value; SetDirty(); } }
        public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
    }

    public class Mask : UIBehaviour
    {
        [SerializeField] bool m_ShowMaskGraphic = true;
        public bool showMaskGraphic { get => m_ShowMaskGraphic; set => m_ShowMaskGraphic = value; }
    }
}
