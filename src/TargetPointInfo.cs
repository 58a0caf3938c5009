using UnityEngine;

/// <summary>
/// A point RiderController rides to: position, road distance (m), and time as the share of the
/// whole move spent on this step (GameManager.GetTargetPointInfosList).
/// </summary>
[System.Serializable]
public struct TargetPointInfo
{
    public Vector3 position;
    public float distance;
    public float time;
}
