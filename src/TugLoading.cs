using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tug's matching screen, the counterpart of the jump PK's Loading for OperationsManager: shows
/// both players as MSG_Loading_Tug brings them (0 the user, 1 the opponent), then dresses the riders
/// (OperationsManager.Init) and starts the match (MSG_PlayBtn true).
/// </summary>
public class TugLoading : MonoBehaviour
{
    public RawImage self_icon;
    public Text self_name;
    public RawImage other_icon;
    public Text other_name;

    void Awake()
    {
        MessageCenter.Instance.Register(MessageName.MSG_Loading_Tug, Loading_Tug);
        OperationsManager.instance.selfflag = true;
        OperationsManager.instance.otherflag = true;
    }

    private void Loading_Tug(MessageData obj)
    {
        if (obj.valueInt == 0)
        {
            StartCoroutine(Show(obj.valueInfo, self_icon, self_name));
        }
        else
        {
            StartCoroutine(Show(obj.valueInfo, other_icon, other_name));
        }
    }

    /// <summary>A robot's avatar is a Resources path; a user's is downloaded. The opponent's arrival starts the match a second later.</summary>
    IEnumerator Show(UserInfo info, RawImage icon, Text name)
    {
        if (icon == other_icon && OperationsManager.instance.Robot)
        {
            icon.texture = Resources.Load<Sprite>(info.avatar).texture;
        }
        else
        {
            using (WWW www = new WWW(info.avatar))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    icon.texture = www.texture;
                }
            }
        }
        name.text = info.name;
        if (icon == other_icon)
        {
            Invoke("PlayGame", 1f);
        }
    }

    void PlayGame()
    {
        gameObject.SetActive(false);
        OperationsManager.instance.Init();
        MessageCenter.Instance.Send(MessageName.MSG_PlayBtn, new MessageData(true));
    }

    private void OnDisable()
    {
        MessageCenter.Instance.Remove(MessageName.MSG_Loading_Tug, Loading_Tug);
    }
}
