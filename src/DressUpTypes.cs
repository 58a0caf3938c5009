using UnityEngine;

/// <summary>
/// Dress slots; the names match DressUpManager's renderer names and the material names
/// DressUpController looks for.
/// </summary>
public enum DressType { body, hair, top, bottom, socks, shoes, glasses, gloves, helmet }

/// <summary>
/// Runner clothes colours by colour ID - 1 (texture folder names), in the order of
/// Global.clothesColors.
/// </summary>
public enum ConvertColorWithID { yellow, purple, silvery, white, blue, green, pink, red }

/// <summary>The three LOD meshes of one dress item (renderer index 0..2).</summary>
[System.Serializable]
public struct LodMesh
{
    public Mesh lod1;
    public Mesh lod2;
    public Mesh lod3;
}

/// <summary>A runner body type's meshes; item arrays are indexed by style ID - 1.</summary>
[System.Serializable]
public class RunnerMesh
{
    public LodMesh body;
    public LodMesh[] hairs;
    public LodMesh[] tops;
    public LodMesh[] bottoms;
    public LodMesh[] socks;
    public LodMesh[] shoes;
}

/// <summary>A rider body type's meshes; item arrays are indexed by style ID - 1.</summary>
[System.Serializable]
public class RiderMesh
{
    public LodMesh body;
    public LodMesh[] hairs;
    public LodMesh[] tops;
    public LodMesh[] bottoms;
    public LodMesh[] socks;
    public LodMesh[] shoes;
    public LodMesh[] glasses;
    public LodMesh[] gloves;
    public LodMesh[] helmets;
}
