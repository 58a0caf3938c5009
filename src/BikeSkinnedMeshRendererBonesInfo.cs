using System.Collections.Generic;

/// <summary>The bones of one bike renderer, by renderer name.</summary>
[System.Serializable]
public class BikeSkinnedMeshRendererBonesInfo
{
    public string skinnedMeshRendererName;
    public List<BoneInfo> boneInfoList;
}

/// <summary>A bone's name and its path under "Skeletion".</summary>
[System.Serializable]
public class BoneInfo
{
    public string boneName;
    public string boneTransformPath;
}
