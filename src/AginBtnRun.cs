/*
 * Drives the retry button on the result screen. Hovering swaps the background sprite and leaving
 * restores the sprite captured in Awake. A click reloads the match scene when selfMoney covers
 * ticket. Otherwise it shows the warning text, and two seconds later it tells the Flutter host to
 * quit and stops the match audio.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class AginBtnRun : MonoBehaviour ,IPointerEnterHandler,IPointerExitHandler
{
    Image bg;

    //按钮
    Button aginbutton;

    //原Sprite
    Sprite thisSprite;

    public Text text;

    public void OnPointerEnter(PointerEventData eventData)
    {
        bg.sprite = Resources.Load<Sprite>("Picture/矩形备份 19");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        bg.sprite = thisSprite;
    }
   
    private void Awake()
    {
        aginbutton = GetComponent<Button>();
        // The Image must sit on a child named "bg", and its starting sprite is saved here so that
        // OnPointerExit can restore it.
        bg = transform.Find("bg").GetComponent<Image>();
        thisSprite = bg.sprite;
    }

    void Start()
    {
        aginbutton.onClick.AddListener(() =>
        {
            if (OperationsManager.instance.selfMoney < OperationsManager.instance.ticket)
            {
                text.gameObject.SetActive(true);
                // Invoke runs CloseUI by name, so the string must match that method.
                Invoke("CloseUI", 2f);
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("MiniGame_BH Export");
            }
        });
    }

    private void CloseUI()
    {
        UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
        OperationsManager.instance.audio.Stop();
    }
}
