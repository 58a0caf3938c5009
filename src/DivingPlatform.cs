/*
 * When the Player enters, re-centres GameManager_Jump's center on this platform and aims it at the
 * current route point. It then alternates between One- and Two-tagged platforms through OneFlag
 * and TwoFlag, so each side calls DivingMove only in turn, and finally empties the manager's paths
 * array.
 */
using UnityEngine;
using UnityEngine.UI;

public class DivingPlatform : MonoBehaviour
{
    int count;
    int flagcount;



    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameManager_Jump.Instance.center.position = transform.position;
            GameManager_Jump.Instance.center.LookAt(GameManager_Jump.Instance.Point_tranPos[GameManager_Jump.Instance.Count]);
            GameManager_Jump.Instance.JumpFlag = true;
            flagcount++;
            // flagcount belongs to this platform, so only its first Player entry turns on
            // ScalePlay and faces the player at NextDiv.
            if (flagcount == 1)
            {
                GameManager_Jump.Instance.ScalePlay = true;
                GameManager_Jump.Instance.Player.LookAt(GameManager_Jump.Instance.NextDiv);
            }

            if (tag == "One" && GameManager_Jump.Instance.OneFlag)
            {
                count = 1;
                GameManager_Jump.Instance.DivList[count].gameObject.SetActive(true);
                GameManager_Jump.Instance.TwoFlag = true;
                GameManager_Jump.Instance.OneFlag = false;
                GameManager_Jump.Instance.DivingMove(count);
            }

            if (tag == "Two" && GameManager_Jump.Instance.TwoFlag)
            {
                GameManager_Jump.Instance.OneFlag = true;
                GameManager_Jump.Instance.TwoFlag = false;
                if (GameManager_Jump.Instance.DivingPlatform_init != null)
                {
                    // count is set only in the One branch, so on an object tagged Two it is still
                    // 0 here.
                    GameManager_Jump.Instance.DivingMove(count);
                }
            }
            System.Array.Clear(GameManager_Jump.Instance.paths, 0, GameManager_Jump.Instance.paths.Length);




        }
    }
}
