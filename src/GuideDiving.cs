/*
 * Declares a bool flag and a trigger-enter handler with an empty body.
 */
using UnityEngine;

public class GuideDiving : MonoBehaviour
{
    bool isdiv;
    private void OnTriggerEnter(Collider other)
    {
    }
}
