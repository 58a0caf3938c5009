/*
 * Holds recorded bone layouts for bike skinned meshes and rebuilds bone arrays from them on
 * request. Each record names a renderer and lists each bone's name and its path below the
 * "Skeletion" node, in the renderer's bone order. Awake publishes the component through the static
 * instance and indexes the serialized list into a renderer-name to (bone name to path) dictionary.
 * GetBones then resolves those paths under a given skeleton. The list can be regenerated from the
 * bikes' current renderers when the flag is set, but the dictionary is built only in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeSkinnedMeshRendererBonesManager : MonoBehaviour {
    public static BikeSkinnedMeshRendererBonesManager instance;
    public Transform[] bikes;
    public List<BikeSkinnedMeshRendererBonesInfo> bikeSkinnedMeshRendererBonesInfoList;
    /// <summary>
    /// Outer key is the renderer name; inner key is the bone name and the value is its path
    /// relative to the skeleton. It stays null unless Awake finds a non-empty list.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> bikeSkinnedMeshRendererBonesInfoDictionary;

    public bool UpdateBikeSkinnedMeshRendererBonesInfoOnceNow;

    void Awake () {
        instance = this;
        Settings ();
    }

    void Settings () {
        SetBikeSkinnedMeshRendererBonesInfoDictionary ();
    }

    // Use this for initialization
    void Start () {

        Init ();
    }

    void Init () {

    }

    void SetBikeSkinnedMeshRendererBonesInfoDictionary () {
        if (bikeSkinnedMeshRendererBonesInfoList == null) {
            Mars.Tools.LogError (name + "   :   bikeSkinnedMeshRendererBonesInfoList == null");
            return;
        }
        if (bikeSkinnedMeshRendererBonesInfoList.Count == 0) {
            Mars.Tools.LogError (name + "   :   bikeSkinnedMeshRendererBonesInfoList.Count == 0");
            return;
        }
        Mars.Tools.LogError (name + "   :   bikeSkinnedMeshRendererBonesInfoList.Count : " + bikeSkinnedMeshRendererBonesInfoList.Count);
        // Records with no bones are skipped. Add throws on a repeated renderer name, or on a
        // repeated bone name within one record, so both must be unique.
        bikeSkinnedMeshRendererBonesInfoDictionary = new Dictionary<string, Dictionary<string, string>> ();
        for (int i = 0; i < bikeSkinnedMeshRendererBonesInfoList.Count; i++) {
            if (bikeSkinnedMeshRendererBonesInfoList[i].boneInfoList.Count == 0) {
                continue;
            } else {

                Dictionary<string, string> boneInfoDictionary = new Dictionary<string, string> ();
                for (int j = 0; j < bikeSkinnedMeshRendererBonesInfoList[i].boneInfoList.Count; j++) {
                    boneInfoDictionary.Add (bikeSkinnedMeshRendererBonesInfoList[i].boneInfoList[j].boneName, bikeSkinnedMeshRendererBonesInfoList[i].boneInfoList[j].boneTransformPath);
                }
                bikeSkinnedMeshRendererBonesInfoDictionary.Add (bikeSkinnedMeshRendererBonesInfoList[i].skinnedMeshRendererName, boneInfoDictionary);
            }
        }
    }

    void CheckBikeSkinnedMeshRendererBonesInfoDictionary () {

    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Acts only when the flag is true and clears it first, so each setting of the flag gives one
    /// rebuild.
    /// </summary>
    void UpdateBikeSkinnedMeshRendererBonesInfoOnce () {

        if (UpdateBikeSkinnedMeshRendererBonesInfoOnceNow == false) {
            return;
        }
        UpdateBikeSkinnedMeshRendererBonesInfoOnceNow = false;
        StartUpdateBikeSkinnedMeshRendererBonesInfo ();
    }

    /// <summary>
    /// Replaces the list with one record per bone-bearing renderer under each bike transform, in
    /// bike order and then hierarchy order.
    /// </summary>
    void StartUpdateBikeSkinnedMeshRendererBonesInfo () {
        if (bikes.Length == 0) {
            return;
        }
        if (bikeSkinnedMeshRendererBonesInfoList != null) {
            bikeSkinnedMeshRendererBonesInfoList.Clear ();
        }
        bikeSkinnedMeshRendererBonesInfoList = new List<BikeSkinnedMeshRendererBonesInfo> ();
        for (int i = 0; i < bikes.Length; i++) {
            SkinnedMeshRenderer[] skinnedMeshRenderers = bikes[i].GetComponentsInChildren<SkinnedMeshRenderer> ();
            if (skinnedMeshRenderers.Length != 0) {
                for (int j = 0; j < skinnedMeshRenderers.Length; j++) {
                    CreateBikeSkinnedMeshRendererBonesInfo (skinnedMeshRenderers[j]);
                }
            }
        }
        bikeSkinnedMeshRendererBonesInfoList.TrimExcess ();
    }

    void CreateBikeSkinnedMeshRendererBonesInfo (SkinnedMeshRenderer _skinnedMeshRenderer) {
        Transform[] bones = _skinnedMeshRenderer.bones;

        // Renderers without bones are left out, so GetBones returns null for their names.
        if (bones.Length == 0) {
            return;
        }
        BikeSkinnedMeshRendererBonesInfo bikeSkinnedMeshRendererBonesInfo = new BikeSkinnedMeshRendererBonesInfo ();
        bikeSkinnedMeshRendererBonesInfo.skinnedMeshRendererName = _skinnedMeshRenderer.name;
        bikeSkinnedMeshRendererBonesInfo.boneInfoList = new List<BoneInfo> ();
        for (int j = 0; j < bones.Length; j++) {

            Transform bone = bones[j];

            BoneInfo boneInfo = new BoneInfo ();
            boneInfo.boneName = bone.name;
            string path = bone.name;
            // Walks up until the parent is the skeleton root or there is no parent. For example,
            // bone "Wheel" under "Frame" under "Skeletion" gives "Frame/Wheel", which GetBones
            // resolves with Find on the skeleton. A bone with no such ancestor gets its full path
            // up to the scene root.
            while (bone.parent != null && bone.parent.name != "Skeletion") {
                //此层为父物体
                bone = bone.parent;
                path = bone.name + "/" + path;
            }
            boneInfo.boneTransformPath = path;
            bikeSkinnedMeshRendererBonesInfo.boneInfoList.Add (boneInfo);
        }
        bikeSkinnedMeshRendererBonesInfo.boneInfoList.TrimExcess ();
        bikeSkinnedMeshRendererBonesInfoList.Add (bikeSkinnedMeshRendererBonesInfo);
    }

    /// <summary>
    /// Returns null for an unbuilt or empty index, an unknown renderer name, or a record with no
    /// bones. Otherwise it returns one Transform per recorded bone, each found by its path with
    /// Find under _skeletion.
    /// </summary>
    public Transform[] GetBones (Transform _skeletion, string _skinnedMeshRendererName) {
        if (bikeSkinnedMeshRendererBonesInfoDictionary == null) {
            Mars.Tools.LogError (name + "   :   bikeSkinnedMeshRendererBonesInfoDictionary == null");
            return null;
        }
        if (bikeSkinnedMeshRendererBonesInfoDictionary.Count == 0) {
            Mars.Tools.LogError (name + "   :   bikeSkinnedMeshRendererBonesInfoDictionary.Count == 0");
            return null;
        }
        Dictionary<string, string> boneInfoDictionary = new Dictionary<string, string> ();
        if (bikeSkinnedMeshRendererBonesInfoDictionary.TryGetValue (_skinnedMeshRendererName, out boneInfoDictionary)) {
            if (boneInfoDictionary.Count == 0) {
                Mars.Tools.LogError (name + "   :   _skinnedMeshRendererName : " + _skinnedMeshRendererName + " boneInfoDictionary.Count: " + boneInfoDictionary.Count);
                return null;
            } else {
                List<Transform> bones = new List<Transform> ();

                // The bones follow the recorded order (the dictionary only ever has entries added,
                // so it enumerates in that order) and a path not found keeps its slot as null, so
                // each index still matches the mesh's bind pose.
                foreach (var item in boneInfoDictionary) {
                    bones.Add (_skeletion.Find (boneInfoDictionary[item.Key]));
                }
                bones.TrimExcess ();
                // Returns null rather than an array of nulls when nothing resolves.
                if (!bones.Exists (b => b != null)) {
                    return null;
                }
                return bones.ToArray ();
            }
        } else {
            return null;
        }
    }
}
