/*
 * Sorts the SkinnedMeshRenderers on this object and its children into one list per clothing slot
 * by exact GameObject name, once in Awake. GetComponentsInChildren returns them in hierarchy
 * order, skipping inactive objects. DressUpController reads a renderer's position in its list as
 * LOD level 0 to 2, so child order matters. Renderers with other names are ignored, and a slot
 * with no match keeps whatever list it had, which can be null.
 */
using System.Collections.Generic;
using UnityEngine;

public class DressUpManager : MonoBehaviour
{
    /// <summary>
    /// Filled at runtime and hidden in the Inspector; DressUpController reads index 0 as lod1, 1 as
    /// lod2 and 2 as lod3, and swaps no mesh from index 3 on.
    /// </summary>
    [HideInInspector]
    public List<SkinnedMeshRenderer> bodyLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> hairLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> topLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> bottomLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> socksLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> shoesLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> glassesLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> glovesLod;
    [HideInInspector]
    public List<SkinnedMeshRenderer> helmetLod;
    void Awake()
    {
        Settings();
    }

    void Settings()
    {
        SetSkinnedMeshRendererLod();
    }


    /// <summary>
    /// 按名称把子物体中的 SkinnedMeshRenderer 归入各部位的 Lod 列表
    /// </summary>
    void SetSkinnedMeshRendererLod()
    {
        // Only called from Awake; a second call would append every renderer to its list again.
        SkinnedMeshRenderer[] _skinnedMeshRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < _skinnedMeshRenderers.Length; i++)
        {
            // Names match exactly and case-sensitively, so each renderer lands in at most one
            // list. The case labels are the same strings DressUpController uses, through the dress
            // type name, to pick materials.
            switch (_skinnedMeshRenderers[i].name)
            {
                case "body":
                    SetBodyLod(_skinnedMeshRenderers[i]);   //身体
                    continue;
                case "glasses":
                    SetGlassesLod(_skinnedMeshRenderers[i]); //眼镜
                    continue;
                case "gloves":
                    SetGlovesLod(_skinnedMeshRenderers[i]); //手套
                    continue;
                case "hair":
                    SetHairLod(_skinnedMeshRenderers[i]);//头发
                    continue;
                case "helmet":
                    SetHelmetLod(_skinnedMeshRenderers[i]);//骑手帽子
                    continue;
                case "shoes":
                    SetShoesLod(_skinnedMeshRenderers[i]); //鞋子
                    continue;
                case "socks":
                    SetSocksLod(_skinnedMeshRenderers[i]);//袜子
                    continue;
                case "bottom":
                    SetBottomLod(_skinnedMeshRenderers[i]);   //下
                    continue;
                case "top":
                    SetTopLod(_skinnedMeshRenderers[i]);//上
                    continue;
            }
        }

        // Shrinks each existing list's capacity to its count, since nothing is added after this
        // scan.
        TrimExcessAll();
    }

    #region 设置Lod
    /// <summary>
    /// Each setter creates its list on first use and appends, which keeps the scan order that sets
    /// the LOD level.
    /// </summary>
    void SetBodyLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (bodyLod == null)
        {
            bodyLod = new List<SkinnedMeshRenderer>();
        }
        bodyLod.Add(_skinnedMeshRenderer);
    }
    void SetHairLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (hairLod == null)
        {
            hairLod = new List<SkinnedMeshRenderer>();
        }
        hairLod.Add(_skinnedMeshRenderer);
    }
    void SetTopLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (topLod == null)
        {
            topLod = new List<SkinnedMeshRenderer>();
        }
        topLod.Add(_skinnedMeshRenderer);
    }
    void SetBottomLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (bottomLod == null)
        {
            bottomLod = new List<SkinnedMeshRenderer>();
        }
        bottomLod.Add(_skinnedMeshRenderer);
    }
    void SetSocksLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (socksLod == null)
        {
            socksLod = new List<SkinnedMeshRenderer>();
        }
        socksLod.Add(_skinnedMeshRenderer);
    }
    void SetShoesLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (shoesLod == null)
        {
            shoesLod = new List<SkinnedMeshRenderer>();
        }
        shoesLod.Add(_skinnedMeshRenderer);
    }
    void SetGlassesLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (glassesLod == null)
        {
            glassesLod = new List<SkinnedMeshRenderer>();
        }
        glassesLod.Add(_skinnedMeshRenderer);
    }
    void SetGlovesLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (glovesLod == null)
        {
            glovesLod = new List<SkinnedMeshRenderer>();
        }
        glovesLod.Add(_skinnedMeshRenderer);
    }
    void SetHelmetLod(SkinnedMeshRenderer _skinnedMeshRenderer)
    {
        if (helmetLod == null)
        {
            helmetLod = new List<SkinnedMeshRenderer>();
        }
        helmetLod.Add(_skinnedMeshRenderer);
    }
    #endregion


    /// <summary>
    /// Null lists are skipped, so slots that matched no renderer need no special case here.
    /// </summary>
    void TrimExcessAll ()
    {
        if (bodyLod != null)
        {
            bodyLod.TrimExcess();
        }
        if (hairLod != null)
        {
            hairLod.TrimExcess();
        }
        if (topLod != null)
        {
            topLod.TrimExcess();
        }
        if (bottomLod != null)
        {
            bottomLod.TrimExcess();
        }
        if (socksLod != null)
        {
            socksLod.TrimExcess();
        }
        if (shoesLod != null)
        {
            shoesLod.TrimExcess();
        }
        if (glassesLod != null)
        {
            glassesLod.TrimExcess();
        }
        if (glovesLod != null)
        {
            glovesLod.TrimExcess();
        }
        if (helmetLod != null)
        {
            helmetLod.TrimExcess();
        }
    }


    void Start()
    {
        Init();
    }

    void Init()
    {

    }

    void Update()
    {

    }

}
