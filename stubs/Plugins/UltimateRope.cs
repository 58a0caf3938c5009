// Stand-in for Ultimate Rope Editor's UltimateRope: a taut chain of link objects from RopeStart through RopeNodes.
using System.Collections.Generic;
using UnityEngine;

public class UltimateRope : MonoBehaviour
{
    const string LinkName = "RopeLink";

    /// <summary>Where the rope begins.</summary>
    public GameObject RopeStart;
    /// <summary>The objects the rope runs through after RopeStart, in order.</summary>
    public GameObject[] RopeNodes = new GameObject[0];
    public int LinksPerSegment = 10;

    /// <summary>True once DeleteRope has run, until Regenerate.</summary>
    public bool Deleted { get; private set; }

    readonly List<Transform> links = new List<Transform>();
    Vector3[] nodeStartPositions;

    void Awake()
    {
        nodeStartPositions = new Vector3[RopeNodes.Length];
        for (int i = 0; i < RopeNodes.Length; i++)
            if (RopeNodes[i]) nodeStartPositions[i] = RopeNodes[i].transform.localPosition;
        Regenerate();
    }

    void LateUpdate()
    {
        if (!Deleted) PlaceLinks();
    }

    /// <summary>Builds the links anew (any rope there is first deleted).</summary>
    public void Regenerate()
    {
        DeleteRope(false, true);
        foreach (Transform child in transform)
            if (child.name.StartsWith(LinkName)) Destroy(child.gameObject);   // links copied by Instantiate
        Deleted = false;
        if (!RopeStart) return;
        for (int i = 0; i < RopeNodes.Length * LinksPerSegment; i++)
        {
            var link = new GameObject(LinkName + " " + i).transform;
            link.SetParent(transform, false);
            links.Add(link);
        }
        PlaceLinks();
    }

    /// <summary>Spaces the links evenly along each stretch, each facing along it.</summary>
    void PlaceLinks()
    {
        if (!RopeStart) return;
        Vector3 from = RopeStart.transform.position;
        int k = 0;
        foreach (var node in RopeNodes)
        {
            if (!node) continue;
            Vector3 to = node.transform.position;
            for (int i = 0; i < LinksPerSegment && k < links.Count; i++, k++)
            {
                if (!links[k]) continue;
                links[k].position = Vector3.Lerp(from, to, (i + 0.5f) / LinksPerSegment);
                if (to != from) links[k].rotation = Quaternion.LookRotation((to - from).normalized, Vector3.up);
            }
            from = to;
        }
    }

    /// <summary>Deletes the rope: destroys its links if <paramref name="bDestroySegments"/>, and puts
    /// the nodes back where they started if <paramref name="bResetNodePositions"/>.</summary>
    public void DeleteRope(bool bResetNodePositions = false, bool bDestroySegments = true)
    {
        Deleted = true;
        if (bDestroySegments)
        {
            foreach (var link in links)
                if (link) Destroy(link.gameObject);
            links.Clear();
        }
        if (bResetNodePositions && nodeStartPositions != null)
            for (int i = 0; i < RopeNodes.Length && i < nodeStartPositions.Length; i++)
                if (RopeNodes[i]) RopeNodes[i].transform.localPosition = nodeStartPositions[i];
    }
}
