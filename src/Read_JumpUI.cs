/*
 * Handles the intro screen of the jump game. The play button either hides the intro and sets the
 * manager's playGame flag or reloads the "Take_A Jump" scene, depending on its label. Update then
 * shows the game UI every frame once playGame is set. The close button quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class Read_JumpUI : MonoBehaviour
{
    public Button PlayBtn;
    public Button CloseBtn;
    public Text btnText;
    public Text NumText;
    public Transform Game_UI;
    public Transform Jump_UI;

    // Start is called before the first frame update
    void Start()
    {
        PlayBtn.onClick.AddListener(delegate ()
        {
            // Only the exact start label starts the game; any other label reloads the scene.
            if (btnText.text == "开始游戏")
            {
                Jump_UI.gameObject.SetActive(false);
                GameManager_Jump.Instance.playGame = true;
                
            }
            else
            {
                SceneManager.LoadScene("Take_A Jump");
            }
        });
        CloseBtn.onClick.AddListener(delegate ()
        {
            Application.Quit();
        });

    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager_Jump.Instance.playGame)
        {
            Game_UI.gameObject.SetActive(true);
        }
    }
}
