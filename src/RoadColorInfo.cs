using UnityEngine;

/// <summary>A road material that RoadColorManager tints: the renderer and the material's index on it.</summary>
[System.Serializable]
public class RoadColorInfo
{
    public Renderer renderer;
    public int materialIndex;
}
