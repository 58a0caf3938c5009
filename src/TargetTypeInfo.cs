using UnityEngine;

/// <summary>Whether a GoldController leg flies in screen space (2D, UI targets) or world space.</summary>
public enum TargetModel { TargetModel_2D, TargetModel_3D }

/// <summary>
/// One leg of a GoldController flight: target and offset, speed (share of the gap per frame, x0.1)
/// and delay (s) to stay on the target before the next leg; a delay of 0 or less ends there.
/// </summary>
[System.Serializable]
public struct TargetTypeInfo
{
    public TargetModel targetModel;
    public Transform target;
    public Vector3 offset;
    public float speed;
    public float delay;
}
