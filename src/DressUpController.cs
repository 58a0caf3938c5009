/*
 * Swaps the meshes and textures of a character's clothing slots and of the bike it rides. Runner
 * and rider entry points take a sex flag ("0" or "1"), a body type code and style and colour IDs.
 * Each slot then goes through SetClothesTextureAndMesh, which picks a LodMesh from MeshManager and
 * gives each LOD renderer from the sibling DressUpManager its mesh and texture. The last texture
 * path and mesh key for each slot are kept in fields, so a repeat can come back as a null texture
 * or null mesh and is then left as it is. Mesh swaps run in a coroutine that rebinds bones under
 * the Skeletion child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 运力跟骑手的的换皮肤的控制器
/// </summary>
public class DressUpController : MonoBehaviour
{
    /// <summary>
    /// Sibling component fetched in Settings whose per-slot renderer lists get dressed; when it is
    /// missing, both ...TextureAndMesh methods return at once and nothing changes.
    /// </summary>
    private DressUpManager dressUpManager;      //3D模型引入
    /// <summary>
    /// Direct child named "Skeletion", used by ResetMesh to look up bones for a new mesh; it stays
    /// null when no such child exists, and then renderer bones are left unchanged.
    /// </summary>
    private Transform Skeletion;

    /// <summary>
    /// Sex flag for the Space-key test: "0" or "1" picks the male or female random ranges, and any
    /// other value makes the key do nothing.
    /// </summary>
    public string testSe;
    /// <summary>
    /// Name of the bike now attached; it starts empty, so the first ChangeBike with a non-empty
    /// name always fetches a bike from the pool.
    /// </summary>
    string lastBikeName = "";

    /// <summary>
    /// Component on the attached pooled bike, used for recolouring; null while no bike is attached.
    /// </summary>
    BikeSkinnedMeshRendererBonesCombineController bikeSkinnedMeshRendererBonesCombineController;
    #region 缓存 - 锁 
    /// <summary>
    /// Each string holds the last resource path loaded for its slot, and
    /// GetTextureAndSetTextureString returns null for a repeat so the slot keeps its texture. The
    /// runner and rider getters for hair, socks and shoes write the same field.
    /// </summary>
    string bottomTextureString = "";
    string suitTextureString = "";
    string glovesTextureString = "";
    string topTextureString = "";
    string hairTextureString = "";
    string socksTextureString = "";
    string shoesTextureString = "";
    string glassesTextureString = "";
    string helmetTextureString = "";
    /// <summary>
    /// Last mesh key per dress type, as built by CheckUpdateMesh; it is created on first use.
    /// </summary>
    private Dictionary<DressType, string> meshRecorder;
    #endregion

    void Awake()
    {
        Settings();
    }
    void Settings ()
    {
        dressUpManager = GetComponent<DressUpManager>();
        Skeletion = transform.Find("Skeletion");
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
        // Debug hook: Space randomises the runner look using testSe.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            RamdomUpdateRunnerClothesTexture();
        }
    }
    /// <summary>
    /// 随机切换3D模型的皮肤----------运动员
    /// </summary>
    void RamdomUpdateRunnerClothesTexture ()
    {
        // Random.Range on ints excludes the upper bound, so Random.Range(1, 4) gives 1, 2 or 3,
        // and the body type name is taken from the enum value 0 to 3. The "1" branch allows wider
        // hair colour, top and bottom ranges.
        if (testSe == "0")
        {
            UpdateRunnerClothesTextureAndMesh("0",    //性别
                                              System.Enum.GetName(typeof(CharacterBodyType), Random.Range(0, 4)),
                                              Random.Range(1, 4),    //发型
                                              Random.Range(1, 4),    //发色
                                              Random.Range(1, 3),    //上衣类型
                                              Random.Range(1,  9), //上衣颜色
                                              Random.Range(1, 3),   //下衣类型
                                              Random.Range(1,  9),  //下衣颜色 
                                              1,   //袜子
                                              1); //鞋子
        }
        else if (testSe == "1")
        {
            UpdateRunnerClothesTextureAndMesh("1",    //性别
                                              System.Enum.GetName(typeof(CharacterBodyType), Random.Range(0, 4)),
                                              Random.Range(1, 4),    //发型
                                              Random.Range(1, 5),    //发色
                                              Random.Range(1, 7),    //上衣类型
                                              Random.Range(1, 9),    //上衣颜色
                                              Random.Range(1, 5),    //下衣类型
                                              Random.Range(1, 9),    //下衣颜色 
                                              1,    //袜子
                                              1);   //鞋子
        }
    }
    /// <summary>
    /// 随机切换3D模型的皮肤---------骑手
    /// </summary>
    void RamdomUpdateRiderClothesTexture ()
    {
        if (testSe == "0")
        {
            UpdateRiderClothesTextureAndMesh("0",    //性别
                                             Global.RandomRiderRoleStyleInfo("0"));
        } else if (testSe == "1")
        {
            UpdateRiderClothesTextureAndMesh("1",    //性别
                                             Global.RandomRiderRoleStyleInfo("1"));
        }
    }
    /// <summary>
    /// 更新自己的运动员的3D皮肤
    /// </summary>
    public void UpdateRunner3DClothes(string _se, RoleRunnerStyle _roleRunnerStyle)
    {
        // Passes the style's fields on as strings, and UpdateRunnerClothesTexture parses them.
        UpdateRunnerClothesTexture(_se, _roleRunnerStyle.bodyType, _roleRunnerStyle.hairID, _roleRunnerStyle.hairColorID,
                                   _roleRunnerStyle.topID, _roleRunnerStyle.topColorID, _roleRunnerStyle.bottomID, 
                                   _roleRunnerStyle.bottomColorID, _roleRunnerStyle.socksID, _roleRunnerStyle.shoesID);
    }
    public void UpdateRider3DClothes(string _se, RoleRiderStyle _roleRiderStyle)
    {
        UpdateRiderClothesTextureAndMesh(_se, _roleRiderStyle);
    }
    /// <summary>
    /// 更新运动员的贴图
    /// </summary>
    public void UpdateRunnerClothesTexture(string _se, string _bodyType, string _hairID, string _hairColorID, 
                                           string _topID, string _topColorID, string _bottomID, string _bottomColorID,
                                           string _socksID, string _shoesID)
    {

        // int.Parse throws on a non-numeric or out-of-range ID before any slot is touched, so a
        // bad ID leaves the whole outfit unchanged.
        UpdateRunnerClothesTextureAndMesh(_se, _bodyType, int.Parse(_hairID), int.Parse(_hairColorID),
                                          int.Parse(_topID), int.Parse(_topColorID), int.Parse(_bottomID),
                                          int.Parse(_bottomColorID), int.Parse(_socksID), int.Parse(_shoesID)
                                        );
    }
    public void UpdateRiderTextures(
        string _bicycleColorID,
        string _helmetColorID,
        string _se,              
        string _clothesStyleID,  
        string _clothesColorID)
    {
    }

    public void UpdateRunnerClothesTextureAndMesh (string _se, string _bodyType, int _hairID, int _hairColorID,
                                            int _topID, int _topColorID, int _bottomID, int _bottomColorID, 
                                            int _socksID,  int _shoesID)
    {
        if (dressUpManager == null) { return; }
        // Body takes index 0 and no texture, so only its mesh can change; the LOD lookup ignores
        // the index for body.
        SetClothesTextureAndMesh(_se, _bodyType, dressUpManager.bodyLod, null,                                         DressType.body,   0, ExerciseType.Running);//身体
        // Each texture getter runs before its slot is set, and a null result (same path as last
        // time) leaves that slot's material alone.
        SetClothesTextureAndMesh(_se, _bodyType, dressUpManager.hairLod, GetRunnerHairTexture(_se, _hairID, _hairColorID),   DressType.hair,   _hairID, ExerciseType.Running);//头发
        SetClothesTextureAndMesh(_se, _bodyType, dressUpManager.topLod,  GetRunnerTopTexture(_se, _topID, _topColorID),     DressType.top,    _topID, ExerciseType.Running);//上衣
        SetClothesTextureAndMesh(_se, _bodyType, dressUpManager.bottomLod, GetRunnerBottomTexture(_se, _bottomID, _bottomColorID), DressType.bottom, _bottomID, ExerciseType.Running);//下衣
        // Socks and shoes always pass colour 1, and their texture paths are built from the style
        // ID only.
        SetClothesTextureAndMesh(_se, _bodyType, dressUpManager.socksLod,  GetRunnerSocksTexture(_se, _socksID, 1),               DressType.socks,  _socksID, ExerciseType.Running);//袜子
        SetClothesTextureAndMesh(_se, _bodyType, dressUpManager.shoesLod,  GetRunnerShoesTexture(_se, _shoesID, 1),              DressType.shoes,  _shoesID, ExerciseType.Running);//鞋子
    }
    /// <summary>
    /// 更新骑手的3D模型
    /// </summary>
    public void UpdateRiderClothesTextureAndMesh(string _se, RoleRiderStyle _roleRiderStyle)
    {
        if (dressUpManager == null) { return; }

        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.bodyLod, null,                   DressType.body, 0, ExerciseType.Riding);//身体
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.hairLod,  GetRiderHairTexture(_roleRiderStyle.hairColorStr), DressType.hair, _roleRiderStyle.hairID, ExerciseType.Riding);//头发
        // The suit texture is loaded once and handed to both top and bottom, which both use mesh
        // index 1. A second lookup of the same path would return null because the path is cached.
        Texture suitTexture = GetRiderSuitTexture(_se, _roleRiderStyle.suitID, _roleRiderStyle.suitColorStr, ref suitTextureString);
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.topLod, suitTexture, DressType.top, 1, ExerciseType.Riding);//上衣
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.bottomLod, suitTexture, DressType.bottom, 1, ExerciseType.Riding);//下衣
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.socksLod, GetRiderSocksTexture(_roleRiderStyle.socksColorStr), DressType.socks, _roleRiderStyle.sockstID, ExerciseType.Riding);//袜子
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.shoesLod, GetRiderShoesTexture(_roleRiderStyle.shoesColorStr), DressType.shoes, _roleRiderStyle.shoesID, ExerciseType.Riding);//鞋子
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.helmetLod, GetRiderHelmetTexture(_roleRiderStyle.helmetColorStr), DressType.helmet, _roleRiderStyle.helmetID, ExerciseType.Riding);//帽子
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.glassesLod, GetRiderGlassesTexture(_roleRiderStyle.glassesColorStr), DressType.glasses, _roleRiderStyle.glassesID, ExerciseType.Riding);//眼镜
        // Gloves use the suit texture path with the gloves colour, cached in their own string.
        SetClothesTextureAndMesh(_se, _roleRiderStyle.bodyType, dressUpManager.glovesLod, GetRiderSuitTexture(_se, _roleRiderStyle.suitID, _roleRiderStyle.glovesColorStr, ref glovesTextureString), DressType.gloves, _roleRiderStyle.glovestID, ExerciseType.Riding);//手套

        //单车
        ChangeBike(_roleRiderStyle.bikeName, _roleRiderStyle.bikeColor, _roleRiderStyle.bikeLogoColor);
    }

    /// <summary>
    /// Puts the named bike under this transform and recolours it. A new name sends "DeletWheels"
    /// upwards, returns the old bike to the pool under "Riding/" plus the old name, and fetches the
    /// new one. The same name only recolours. lastBikeName is set only after a recolour, so after a
    /// failed fetch the next call tries again.
    /// </summary>
    void ChangeBike (string _bikeName, string _bikeColor, string _bikeLogoColor)
    {
        _bikeName = Global.GetValidBikeNames(_bikeName);
        if (lastBikeName != _bikeName)
        {
            if (bikeSkinnedMeshRendererBonesCombineController != null)
            {
                SendMessageUpwards("DeletWheels", SendMessageOptions.DontRequireReceiver);
                bikeSkinnedMeshRendererBonesCombineController.gameObject.transform.parent = null;
                ObjectPoolMag._instance.Return(bikeSkinnedMeshRendererBonesCombineController.gameObject, "Riding/" + lastBikeName);
                bikeSkinnedMeshRendererBonesCombineController = null;
            }

            GameObject _go = ObjectPoolMag._instance.Get ("Riding/" + _bikeName, transform);
            if (_go == null)
            {
                return;
            }
            // The bike is reparented and its local position, rotation and scale are reset, so it
            // sits at the rider's origin with no rotation and unit scale.
            _go.transform.parent = transform;
            _go.transform.localPosition = Vector3.zero;
            _go.transform.localEulerAngles = Vector3.zero;
            _go.transform.localScale = Vector3.one;

            bikeSkinnedMeshRendererBonesCombineController = _go.GetComponent<BikeSkinnedMeshRendererBonesCombineController> ();
        }
        // Reached with null when the fetched bike has no combine controller, or when the name
        // matches lastBikeName while no bike is attached.
        if (bikeSkinnedMeshRendererBonesCombineController == null)
        {
            return;
        }

        bikeSkinnedMeshRendererBonesCombineController.ChangeColor(_bikeColor, _bikeLogoColor);
        lastBikeName = _bikeName;
    }

    /// <summary>
    /// Returns true when the slot should take a new mesh. Example: body type "js", dress index 2
    /// and renderer index 0 give the key "js2_0". Only one key is kept per dress type, so it
    /// returns false only when the last call for that dress type built the same key; otherwise it
    /// stores the new key.
    /// </summary>
    bool CheckUpdateMesh (DressType _dressType, string _bodyType, int _dressIndex, int _arrayIndex) //大字典  _dressType类型的dress的参数
    {
        string _key = _bodyType + _dressIndex + "_" + _arrayIndex;
        if (meshRecorder == null) { meshRecorder = new Dictionary<DressType, string>(); }
        if (!meshRecorder.ContainsKey(_dressType))
        {
            meshRecorder.Add(_dressType, _key);
        } else
        {
            if (meshRecorder[_dressType] == _key)
            {
                return false;
            }
        }
        meshRecorder[_dressType] = _key;

        return true;
    }


    void SetClothesTextureAndMesh(string _se, string _bodyType, List<SkinnedMeshRenderer> _skinnedMeshRenderers, Texture _texture, DressType _dressType, int _dressIndex, ExerciseType _exerciseType)
    {
        // Runner and rider meshes come from separate MeshManager tables; the LodMesh is chosen
        // once per slot, before the renderer loop.
        LodMesh _lodMesh = _exerciseType == ExerciseType.Running ? GetRunnerLodMesh(_se, _bodyType, _dressType , _dressIndex) : GetRiderLodMesh(_se, _bodyType, _dressType, _dressIndex);

        // Renderer i in the DressUpManager list takes LOD level i. A null mesh (key unchanged, or
        // i above 2) keeps the current mesh while a non-null texture is still applied to materials
        // named like the dress type, e.g. "hair".
        for (int i = 0; i < _skinnedMeshRenderers.Count; i++)
        {
            if (_exerciseType == ExerciseType.Running)
            {
                SetRendererWithMaterialNameAndMesh(_skinnedMeshRenderers[i], CheckUpdateMesh(_dressType, _bodyType, _dressIndex, i) ? GetMeshFromLodMesh(_lodMesh, i) : null, _texture, _dressType.ToString());
            }
            else if (_exerciseType == ExerciseType.Riding)
            {
                SetRendererWithMaterialNameAndMesh(_skinnedMeshRenderers[i], CheckUpdateMesh(_dressType, _bodyType, _dressIndex, i) ? GetMeshFromLodMesh(_lodMesh, i) : null, _texture, _dressType.ToString());
            }
        }
    }

    void SetClothesTextureAndMesh(string _se, string _bodyType, List<SkinnedMeshRenderer> _skinnedMeshRenderers, Texture _texture, DressType _dressType, string _dressIndexStr, ExerciseType _exerciseType)
    {
        // Parses the string index; a non-numeric value throws before any renderer changes.
        SetClothesTextureAndMesh(_se, _bodyType, _skinnedMeshRenderers, _texture, _dressType, int.Parse(_dressIndexStr), _exerciseType);
    }


    LodMesh GetRunnerLodMesh(string _se, string _bodyType, DressType _dressType, int _dressIndex)
    {
        // Any value other than "0", null included, takes the female table.
        if (_se == "0") //se是性别
        {
            return GetRunnerLodMesh(MeshManager.instance.runnerMaleMeshes[GetBodyTypeIndex(_bodyType)], _dressType, _dressIndex);
        }
        else
        {
            return GetRunnerLodMesh(MeshManager.instance.runnerFemaleMeshes[GetBodyTypeIndex(_bodyType)], _dressType, _dressIndex);
        }
    }
    LodMesh GetRiderLodMesh(string _se, string _bodyType, DressType _dressType, int _dressIndex)
    {
        if (_se == "0")
        {
            return GetRiderLodMesh(MeshManager.instance.riderMaleMeshes[GetBodyTypeIndex(_bodyType)], _dressType, _dressIndex);
        }
        else
        {
            return GetRiderLodMesh(MeshManager.instance.riderFemaleMeshes[GetBodyTypeIndex(_bodyType)], _dressType, _dressIndex);
        }
    }
    
    /// <summary>
    /// Maps the two-letter body codes to table indices 0 to 3; an unknown or null code falls back
    /// to 0, the same as "js".
    /// </summary>
    int GetBodyTypeIndex (string _bodyType)
    {
        switch (_bodyType)
        {
            case "js":
                return 0;
            case "zb":
                return 1;
            case "jp":
                return 2;
            case "fp":
                return 3;
        }

        return 0;
    }

    /// <summary>
    /// Style IDs are 1-based: ID 1 reads element 0, so ID 0, or an ID past the end, throws an
    /// out-of-range exception. Body ignores the index, and a dress type not listed here yields a
    /// new default LodMesh.
    /// </summary>
    LodMesh GetRunnerLodMesh(RunnerMesh _runnerMesh, DressType _dressType, int _dressIndex)
    {
        switch (_dressType)
        {
            case DressType.body:
                  return _runnerMesh.body;
            case DressType.hair:
                return _runnerMesh.hairs[_dressIndex - 1];
            case DressType.top:
                return _runnerMesh.tops[_dressIndex - 1];
            case DressType.bottom:
                return _runnerMesh.bottoms[_dressIndex - 1];
            case DressType.socks:
                return _runnerMesh.socks[_dressIndex - 1];
            case DressType.shoes:
                return _runnerMesh.shoes[_dressIndex - 1];
        }

        return new LodMesh();
    }
    /// <summary>
    /// Same 1-based lookup as the runner version, also covering glasses, gloves and helmet.
    /// </summary>
    LodMesh GetRiderLodMesh(RiderMesh _riderMesh, DressType _dressType, int _dressIndex)
    {
        switch (_dressType)
        {
            case DressType.body:
                return _riderMesh.body;
            case DressType.hair:
                return _riderMesh.hairs[_dressIndex - 1];
            case DressType.top:
                return _riderMesh.tops[_dressIndex - 1];
            case DressType.bottom:
                return _riderMesh.bottoms[_dressIndex - 1];
            case DressType.socks:
                return _riderMesh.socks[_dressIndex - 1];
            case DressType.shoes:
                return _riderMesh.shoes[_dressIndex - 1];
            case DressType.glasses:
                return _riderMesh.glasses[_dressIndex - 1];
            case DressType.gloves:
                return _riderMesh.gloves[_dressIndex - 1];
            case DressType.helmet:
                return _riderMesh.helmets[_dressIndex - 1];
        }

        return new LodMesh();
    }

    /// <summary>
    /// Levels 0, 1 and 2 map to lod1, lod2 and lod3; any other index gives null, so a fourth
    /// renderer in a slot never has its mesh swapped.
    /// </summary>
    Mesh GetMeshFromLodMesh(LodMesh _lodMesh, int _lodIndex)
    {
        switch (_lodIndex)
        {
            case 0:
                return _lodMesh.lod1;
            case 1:
                return _lodMesh.lod2;
            case 2:
                return _lodMesh.lod3;
        }

        return null;
    }

    void SetRendererWithMaterialName (Texture _texture, GameObject _gameObject, string material_name = "")
    {
        Renderer[] _renderers = _gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer _renderer in _renderers)
        {
            if (material_name == "")
            {
                _renderer.material.mainTexture = _texture;
            }
            else
            {
                foreach (Material material in _renderer.materials)
                {
                    if (material.name.Contains(material_name))
                    {
                        material.mainTexture = _texture;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mesh and texture are handled separately: a null mesh skips the swap, and a null texture
    /// skips the material change. With a name filter, every material whose name contains it gets
    /// the texture. Reading material or materials gives this renderer its own instances, so other
    /// renderers sharing the material stay untouched.
    /// </summary>
    void SetRendererWithMaterialNameAndMesh(SkinnedMeshRenderer _skinnedMeshRenderer, Mesh _mesh, Texture _texture, string material_name = "") //修改mesh和texture------一起
    {
        if (_mesh != null)
        {
            // StartCoroutine runs ResetMesh up to its first yield at once, so the mesh and bones
            // are set during this call; only the re-enable waits for the end of the frame.
            StartCoroutine(ResetMesh(_skinnedMeshRenderer, _mesh));
        }

        if (_texture != null)
        {
            if (material_name == "")
            {
                _skinnedMeshRenderer.material.mainTexture = _texture;
            }
            else
            {
                foreach (Material material in _skinnedMeshRenderer.materials)
                {
                    if (material.name.Contains(material_name))
                    {
                        material.mainTexture = _texture;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns at once when the renderer already has this mesh. Otherwise it hides the renderer
    /// while the mesh and bones are swapped and shows it again at the end of the frame. Bones come
    /// from BikeSkinnedMeshRendererBonesManager by mesh name under Skeletion; a null result keeps
    /// the old bones array.
    /// </summary>
    IEnumerator ResetMesh (SkinnedMeshRenderer _skinnedMeshRenderer, Mesh _mesh, bool _isSetBones = false)
    {
        if (_skinnedMeshRenderer.sharedMesh == _mesh)
        {
            yield break;
        }

        _skinnedMeshRenderer.enabled = false;
        _skinnedMeshRenderer.sharedMesh = _mesh;

        if (Skeletion != null)
        {
            var _bones = BikeSkinnedMeshRendererBonesManager.instance.GetBones(Skeletion, _mesh.name);
            if (_bones != null)
            {
                _skinnedMeshRenderer.bones = _bones;
            }
        }

        yield return new WaitForEndOfFrame();
        _skinnedMeshRenderer.enabled = true;
    }

    void SetShadow(SkinnedMeshRenderer _skinnedMeshRenderer, bool _isOn)
    {
        _skinnedMeshRenderer.shadowCastingMode = _isOn ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
        _skinnedMeshRenderer.receiveShadows = _isOn;
    }

    /// <summary>
    /// Example: male, style 2 and colour 3 give "Images/Runner/Male/bottom/2/" plus the name of the
    /// ConvertColorWithID member whose value is 2.
    /// </summary>
    Texture GetRunnerBottomTexture(string _se, int _styleID, int _colorID)//下衣_贴图
    {
        return GetTextureAndSetTextureString("Images/Runner/" + (_se == "0" ? "Male/" : "Female/") + "bottom/" + _styleID + "/" + System.Enum.GetName(typeof(ConvertColorWithID), (_colorID - 1)), ref bottomTextureString);
    }
    /// <summary>
    /// The caller passes the cache string by ref, so the suit and the gloves keep separate cached
    /// paths although both load from this folder.
    /// </summary>
    Texture GetRiderSuitTexture(string _se, string _styleID, string suitColorStr, ref string _textureString)//套装_贴图
    {
        return GetTextureAndSetTextureString("Images/Rider/" + (_se == "0" ? "Male/" : "Female/") + _styleID + "/" + suitColorStr, ref _textureString);
    }
    Texture GetRunnerTopTexture(string _se, int _styleID, int _colorID)//上衣_贴图
    {
        return GetTextureAndSetTextureString("Images/Runner/" + (_se == "0" ? "Male/" : "Female/") + "top/" + _styleID + "/" + System.Enum.GetName(typeof(ConvertColorWithID), (_colorID - 1)), ref topTextureString);
    }
    Texture GetRiderHairTexture(string _hairColorStr)//头发_贴图
    {
        return GetTextureAndSetTextureString("Images/Rider/hair/" + _hairColorStr, ref hairTextureString);
    }
    /// <summary>
    /// The runner hair path uses only the colour ID; the style ID picks the mesh, not the texture.
    /// </summary>
    Texture GetRunnerHairTexture(string _se, int _styleID, int _colorID)//头发_贴图
    {
        return GetTextureAndSetTextureString("Images/Runner/" + (_se == "0" ? "Male/" : "Female/") + "hair/" + _colorID, ref hairTextureString);
    }
    Texture GetRiderSocksTexture(string _socksColorStr)//袜子_贴图
    {
        return GetTextureAndSetTextureString("Images/Rider/socks/" + _socksColorStr, ref socksTextureString);
    }

    Texture GetRunnerSocksTexture(string _se, int _styleID, int _colorID)//袜子_贴图
    {
        return GetTextureAndSetTextureString("Images/Runner/" + (_se == "0" ? "Male/" : "Female/") + "socks/" + _styleID, ref socksTextureString);
    }
    Texture GetRiderShoesTexture(string _shoesColorStr)//鞋子_贴图
    {
        return GetTextureAndSetTextureString("Images/Rider/shoes/" + _shoesColorStr, ref shoesTextureString);
    }
    Texture GetRunnerShoesTexture(string _se, int _styleID, int _colorID)//鞋子_贴图
    {
        return GetTextureAndSetTextureString("Images/Runner/" + (_se == "0" ? "Male/" : "Female/") + "shoes/" + _styleID, ref shoesTextureString);
    }
    Texture GetRiderGlassesTexture(string _glassesColorStr)//眼镜_贴图
    {
        return GetTextureAndSetTextureString("Images/Rider/glasses/" + _glassesColorStr, ref glassesTextureString);
    }
    Texture GetRiderHelmetTexture(string _helmetColorStr)//帽子_贴图
    {
        return GetTextureAndSetTextureString("Images/Rider/helmet/" + _helmetColorStr, ref helmetTextureString);
    }


    /// <summary>
    /// Loads from a Resources folder; a missing asset or an asset that is not a Texture gives null.
    /// </summary>
    Texture GetTextureFromResource(string _path)
    {
        return Resources.Load(_path) as Texture;
    }

    /// <summary>
    /// Returns null when the path matches the cached one, which callers treat as keeping the
    /// current texture. The cache is updated before loading, so a path that fails to load is not
    /// tried again until a different path has been used for that slot.
    /// </summary>
    Texture GetTextureAndSetTextureString(string _curTextureString, ref string _textureString)
    {
        if (_textureString == _curTextureString)
        {
            return null;
        }

        _textureString = _curTextureString;
        return GetTextureFromResource(_textureString);
    }
}
