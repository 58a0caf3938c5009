/*
 * Links the skinned meshes of a bike instance to a skeleton found under its parent, and recolours
 * their materials. Each time the object is enabled, a coroutine waits for a parent and for a child
 * of that parent named "Skeletion". It then asks BikeSkinnedMeshRendererBonesManager.instance for
 * each child renderer's bone array, looked up by renderer name. The last skeleton handled is
 * remembered, so re-enabling under the same one assigns nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BikeSkinnedMeshRendererBonesCombineController : MonoBehaviour {



    public SkinnedMeshRenderer[] bikeMaterialsTargets;

    /// <summary>
    /// Skeleton found on the current pass; lastSkeletion keeps the one whose bones were last
    /// assigned.
    /// </summary>
    private Transform Skeletion;
    Transform lastSkeletion;


    void Awake () {
        Settings ();
    }

    void Settings () {

    }

    // Use this for initialization
    void Start () {

    }

    void Init () {

        StartCoroutine (CombineBones ());
    }

    /// <summary>
    /// Colours are matched by material name. Reading .materials gives per-renderer copies whose
    /// names end in " (Instance)", which is why that suffix is part of each match. An empty target
    /// array returns before either string is parsed.
    /// </summary>
    public void ChangeColor (string _16bikeColorStr, string _16bikeLogoColorStr) {
        if (bikeMaterialsTargets.Length == 0) {
            return;
        }
        Color _16bikeColor = Global.GetColorFromString16 (_16bikeColorStr);
        Color _16bikeLogoColor = Global.GetColorFromString16 (_16bikeLogoColorStr);
        for (int i = 0; i < bikeMaterialsTargets.Length; i++) {
            for (int j = 0; j < bikeMaterialsTargets[i].materials.Length; j++) {

                if (bikeMaterialsTargets[i].materials[j].name == "bike (Instance)") {
                    bikeMaterialsTargets[i].materials[j].color = _16bikeColor;
                } else if (bikeMaterialsTargets[i].materials[j].name == "logo1 (Instance)") {
                    bikeMaterialsTargets[i].materials[j].color = _16bikeLogoColor;
                } else if (bikeMaterialsTargets[i].materials[j].name == "logo2 (Instance)") {
                    bikeMaterialsTargets[i].materials[j].color = _16bikeLogoColor;
                }
            }
        }
    }

    IEnumerator CombineBones () {

        // Polls once per frame until a parent exists, because the skeleton is looked up under the
        // parent.
        while (transform.parent == null) {
            yield return new WaitForEndOfFrame ();
        }
        Skeletion = transform.parent.Find ("Skeletion");

        while (Skeletion == null) {
            Mars.Tools.LogError ("Skeletion == null");
            Skeletion = transform.parent.Find ("Skeletion");
            yield return new WaitForEndOfFrame ();
        }

        //当Skeletion不为null时，开始Skeletion != lastSkeletion时，开始指派bones；
        if (lastSkeletion == Skeletion) {
            yield break;
        }
        lastSkeletion = Skeletion;

        SkinnedMeshRenderer[] skinnedMeshRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer> ();
        for (int i = 0; i < skinnedMeshRenderers.Length; i++) {
            skinnedMeshRenderers[i].bones = BikeSkinnedMeshRendererBonesManager.instance.GetBones (Skeletion, skinnedMeshRenderers[i].name);
        }
    }

    // Update is called once per frame
    void Update () {

    }

    void OnEnable () {
        Init ();
    }

}
