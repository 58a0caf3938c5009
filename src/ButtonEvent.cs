using UnityEngine;

public class ButtonEvent : MonoBehaviour
{
    OperationsManager Operations;//引用
    //点击就游戏走
    private void Awake()
    {
        Operations = FindObjectOfType<OperationsManager>();
    }

    private void Start()
    {

    }
    

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears playBtn directly and skips PlayGame, so endtime, second and ave_ftp are not computed
    /// on this path.
    /// </summary>
    public void TimeStop()
    {
        Operations.playBtn = false;
    }
}
