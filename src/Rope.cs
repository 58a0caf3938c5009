/*
 * Keeps the qiqiu transform pinned to the rope's middle child each frame. A QiQiuChange message
 * with false deletes the rope, unregisters the handler, and lets qiqiu drift upward at 3 units per
 * second until it is destroyed six seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rope : MonoBehaviour
{
    public Transform qiqiu;
    private Transform Canzao;
    private Vector3 pos;
    public UltimateRope ultimateRope;
    private bool following = true;
    private void Awake()
    {
        MessageCenter.Instance.Register("QiQiuChange",ChangeQiQiu);
        // Takes the middle child, e.g. index 4 of 9 children or index 5 of 10.
        Canzao = transform.GetChild(transform.childCount / 2);
        pos = Canzao.position;
    }

    private void ChangeQiQiu(MessageData obj)
    {
        following = obj.valueBool;
        if (!following)
        {
            ultimateRope.DeleteRope(true,true);
            StartCoroutine(DestroyQiQiuLater());
        }
    }

    private void OnDestroy()
    {
        MessageCenter.Instance.Remove("QiQiuChange", ChangeQiQiu);
    }


    IEnumerator DestroyQiQiuLater()
    {
        // Unregistered before the wait, so further messages cannot start a second countdown.
        MessageCenter.Instance.Remove("QiQiuChange", ChangeQiQiu);
        yield return new WaitForSeconds(6);
        if (qiqiu != null)
        {
            Destroy(qiqiu.gameObject);
        }
        StopCoroutine(DestroyQiQiuLater());
        yield break;
    }

    // Start is called before the first frame update
    void Start()
    {
        QiQiuFollow();
    }
   
    public void QiQiuFollow()
    {
        qiqiu.position = pos;
    }

    // Update is called once per frame
    private void LateUpdate()
    {//与粳稻人物同步数据
        if (following)
        {
            pos = Canzao.position;
            QiQiuFollow();
        }
        else//离开
        {
            if (qiqiu!=null)
            {
                qiqiu.transform.Translate(Vector3.up * Time.deltaTime * 3);
            }
        }
    }
}
