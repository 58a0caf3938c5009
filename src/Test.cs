/*
 * On Start, moves target along the path named "Path1" with iTween, linearly over 10 s on a loop,
 * facing along the path. The start, update and completion callbacks log the values passed to them.
 */
using System.Collections;
using UnityEngine;
public class Test : MonoBehaviour {
    public GameObject target;
    void Start() {
        Hashtable _ht = new Hashtable();
        _ht.Add("easeType", iTween.EaseType.linear);
        _ht.Add("time", 10f);
        _ht.Add("NamedValueColor", "_SpecColor");
        _ht.Add("orienttopath", true);
        _ht.Add("looktime", 1.1);
        Vector3[] path = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 5, 1) };
        _ht.Add("path", iTweenPath.GetPath("Path1"));
        _ht.Add("movetopath", true);
        _ht.Add("lookahead", 0.01);
        _ht.Add("islocal", false);
        _ht.Add("loopType", iTween.LoopType.loop);
        // iTween calls these handlers by name on the target object with the params value, so each
        // parameter type matches: float 5, bool true and the string.
        _ht.Add("onstart", "AnimationStart");
        _ht.Add("onstartparams", 5f);
        _ht.Add("onstarttarget", gameObject);
        _ht.Add("oncomplete", "AnimationEnd");
        _ht.Add("oncompleteparams", "end");
        _ht.Add("oncompletetarget", gameObject);
        _ht.Add("onupdate", "AnimationUpdate");
        _ht.Add("onupdatetarget", gameObject);
        _ht.Add("onupdateparams", true);
        iTween.MoveTo(target, _ht);
    }
    void AnimationUpdate(bool f) {
        Debug.Log("update :" + f.ToString());
    }
    void AnimationStart(float f) {
        Debug.Log("start :" + f);
    }
    void AnimationEnd(string f) {
        Debug.Log("end : " + f);
    }

    private void Update() {

    }
}
