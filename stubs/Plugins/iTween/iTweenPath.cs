// Stand-in for iTween's iTweenPath: a named list of path nodes that iTween tweens can follow.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3> { Vector3.zero, Vector3.zero };

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(pathName)) paths[pathName.ToLowerInvariant()] = this;
    }

    void OnDisable()
    {
        if (!string.IsNullOrEmpty(pathName) && paths.TryGetValue(pathName.ToLowerInvariant(), out var p) && p == this)
            paths.Remove(pathName.ToLowerInvariant());
    }

    /// <summary>The nodes of the enabled path named <paramref name="requestedName"/> (any case), or null.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out var path) && path != null)
            return path.nodes.ToArray();
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
