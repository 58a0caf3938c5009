/*
 * Persistent UI controller that switches between named panels and a shared background. Awake
 * registers the singleton, keeps it across scene loads, finds its child images and maps each panel
 * GameObject to a PanelName by its object name. Start shows the version checker and runs
 * HttpManager's version-check coroutine. A newer server version leads to VersionUpgradePanel;
 * anything else, including errors, leads to PasswordPanel. Other code requests panels through
 * SetPanelName, and LateUpdate applies the request with ChangePanel, which hides the old panel,
 * sets the background and shows the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PCUIManager : MonoBehaviour
{
    public static PCUIManager instance;

    private void Awake() 
    {
        instance = this;
        // Without this, the panels and their state would be lost on each scene change.
        DontDestroyOnLoad(this.gameObject);
        Settings();
    }

    private void Settings()
    {
        // transform.Find only searches direct children by exact name; a missing child makes
        // GetComponent throw a NullReferenceException here.
        BGImage = transform.Find("BGImage").GetComponent<Image>();
        BGImageDefaultSprite = BGImage.sprite;
        BtnQuitPanel = transform.Find("BtnQuitPanel").GetComponent<Image>();
        InitPanelsDictionary();
    }
    public GameObject[] panels;
    public Text description;
    public Text serverIndexText;
    Image BGImage;
    Image BtnQuitPanel;
    Sprite BGImageDefaultSprite;
    /// <summary>
    /// Remembers the applied background mode so ChangeBGImage can skip repeat requests.
    /// </summary>
    BGImageStatus bGImageStatus = BGImageStatus.Default;
    PanelName lastPanelName;
    PanelName curPanelName;
    /// <summary>
    /// Pending request from SetPanelName, applied in LateUpdate.
    /// </summary>
    PanelName targetPanelName;
    string targetSceneName;
    Dictionary<PanelName, GameObject> panelsDictionary;
    #region InitPanelsDictionary
    /// <summary>
    /// Each panel object's name must match a PanelName member exactly. Enum.Parse throws on any
    /// other name, and two panels with the same name make Dictionary.Add throw.
    /// </summary>
    private void InitPanelsDictionary()
    {
        panelsDictionary = new Dictionary<PanelName, GameObject>();
        for (int i = 0; i < panels.Length; i++)
        {
            panelsDictionary.Add((PanelName)System.Enum.Parse(typeof(PanelName), panels[i].name), panels[i]);
        }
    }
    #endregion
    void Start()
    {
        Init();
    }

    private void Init()
    {
        Mars.Tools.Log(Application.version);
        ChangePanel(PanelName.VersionCheckerPanel);
        // Both callbacks receive the response text; which one runs is decided by HttpManager.
        StartCoroutine(HttpManager.instance.CheckVersion(GetNewestVersionSucces, GetNewestVersionError));
    }
    private string version;
    private void GetNewestVersionSucces(string _message)
    {
        Mars.Tools.Log(_message);
        // A reply without the substring "success" is not parsed at all.
        if (_message.Contains("success") == false)
        {
            Mars.Tools.LogWarning("GetNewestVersionSucces _message 没有 ‘success’ 标识！");
            ChangePanel(PanelName.PasswordPanel);
            return;
        }
        try
        {
            // A parse failure here is caught below and leads to the password panel.
            var jsonData = LitJson.JsonMapper.ToObject<JsonData_VersionMessage>(_message);
            version = jsonData.data.version;
            Mars.Tools.Log("NewestVersion json data 解析成功 ： " + version);
            // Versions compare part by part ("1.10" is newer than "1.9"); an empty server version
            // means no upgrade. A malformed version throws and lands in the catch below.
            if(version == "" || new System.Version(Application.version) >= new System.Version(version))
            {
                ChangePanel(PanelName.PasswordPanel);
            }
            else
            {
                ChangePanel(PanelName.VersionUpgradePanel);
                // The server's description text is only shown when an upgrade is offered.
                description.text = jsonData.data.description;
            }
           
        }
        catch (System.Exception e)
        {
            Mars.Tools.LogWarning("NewestVersion json data 解析失败 ： " + e.Message);
            ChangePanel(PanelName.PasswordPanel);
        }
        
    }
    private void GetNewestVersionError(string _message)
    {
        ChangePanel(PanelName.PasswordPanel);
    }
    // Update is called once per frame
    void Update()
    {
       
    }

    private void LateUpdate()
    {
        // A pending panel change is applied before the label fade, each frame after Update.
        CheckPanel();
        UpdateServerIndexTextAlpha();
    }

    #region changeScene
    /// <summary>
    /// A null sceneName keeps the previous targetSceneName, so a later request without a scene
    /// reuses the last one.
    /// </summary>
    public void SetPanelName(PanelName panelName,string sceneName = null)
    {
        targetPanelName = panelName;
        if (sceneName != null)
        {
            targetSceneName = sceneName;
        }
    }
    public void CheckPanel()
    {
        // ChangePanel also sets targetPanelName, so a direct ChangePanel call is not undone by
        // this check.
        if (targetPanelName == curPanelName)
            return;
        ChangePanel(targetPanelName, targetSceneName);
    }
    public void ChangePanel(PanelName panelName, string sceneName = null)
    {
        // Repeating the current panel returns before any background change.
        if (curPanelName == panelName)
            return;
        // PanelName.Null means no panel is shown, so it is never looked up and need not exist in
        // panels.
        if (curPanelName != PanelName.Null)
        {
            panelsDictionary[curPanelName].SetActive(false);
        }
        switch (panelName)
        {
            case PanelName.LoadingPanel:
                // LoadingPanel without a scene name keeps whatever background is showing.
                if (sceneName != null)
                {
                    ChangeBGImage(BGImageStatus.ScenePreview,GetScenePreviewBGSprite(sceneName));
                }
                break;
            case PanelName.PasswordPanel:
            case PanelName.SuccessPanel:
            case PanelName.QuitPanel:
                ChangeBGImage(BGImageStatus.Default);
                break;
            case PanelName.Null:
                ChangeBGImage(BGImageStatus.Null);
                break;
            default:
                break;
        }
        // Example: on PasswordPanel, GotoQuitPanel sets last to PasswordPanel; GoOutQuitPanel then
        // changes back to it.
        lastPanelName = curPanelName;
        curPanelName = panelName;
        targetPanelName = curPanelName;
        if (curPanelName != PanelName.Null)
            panelsDictionary[curPanelName].SetActive(true);
    }

    private Sprite GetScenePreviewBGSprite(string sceneName)
    {
        if (sceneName == null)
            return null;
        // Loads Images/PCPreviewBG/<sceneName> from Resources. A missing asset gives null, and
        // ChangeBGImage then keeps the current sprite.
        return Resources.Load("Images/PCPreviewBG/" + sceneName, typeof(Sprite)) as Sprite;
    }

    private void ChangeBGImage(BGImageStatus _bGImageStatus,Sprite scenePreviewBGSprite = null)
    {
        // Same status is skipped, but a ScenePreview always takes the new scene's sprite.
        if (bGImageStatus == _bGImageStatus && _bGImageStatus != BGImageStatus.ScenePreview)
            return;
        bGImageStatus = _bGImageStatus;
        switch (bGImageStatus)
        {
            case BGImageStatus.Null:
                if (BGImage.enabled)
                {
                    BGImage.enabled = false;
                }
                if (BtnQuitPanel.enabled)
                {
                    BtnQuitPanel.enabled = false;
                }
                break;

            case BGImageStatus.Default:
                if (BGImage.enabled == false)
                {
                    BGImage.enabled = true;
                }
                BGImage.sprite = BGImageDefaultSprite;
                if (BtnQuitPanel.enabled == false)
                {
                    BtnQuitPanel.enabled = true;
                }
                break;

            // The quit button is hidden while a scene preview shows.
            case BGImageStatus.ScenePreview:
                if (BGImage.enabled == false)
                {
                    BGImage.enabled = true;
                }
                if(scenePreviewBGSprite != null)
                    BGImage.sprite = scenePreviewBGSprite; 
                if (BtnQuitPanel.enabled)
                {
                    BtnQuitPanel.enabled = false;
                }
                break;
        }
    }

    #endregion

    #region ServerIndexText
    /// <summary>
    /// Restarts the fade: the next LateUpdate shows the number at full alpha, then it fades out.
    /// </summary>
    public void UpdateServerIndexText(int _index)
    {
        serverIndex = _index;
        serverIndexTextAlphaChangeKey = true;
        serverIndexText_color = Color.white;


    }

    private bool serverIndexTextAlphaChangeKey = false;
    private int serverIndex = 0;
    Color serverIndexText_color = Color.white;
    /// <summary>
    /// After UpdateServerIndexText, the first frame activates the label, sets its text and uses
    /// alpha 1. Later frames lower alpha by 1 per second. Once alpha is 0.1 or less it snaps to 0
    /// and the label is hidden, about 0.9 s after it appeared.
    /// </summary>
    private void UpdateServerIndexTextAlpha()
    {
        if (serverIndexTextAlphaChangeKey == false)
            return;
        if (serverIndexText == null)
            return;
        // A new index arriving mid-fade shows up as a text mismatch, which resets alpha to full.
        if (serverIndexText.gameObject.activeSelf == false || serverIndexText.text != serverIndex.ToString())
        {
            serverIndexText.gameObject.SetActive(true);
            serverIndexText.text = serverIndex.ToString();
            serverIndexText_color = Color.white;
        }
        else
        {
            if (serverIndexText_color.a > 0.1f)
            {
                serverIndexText_color.a -= Time.deltaTime;
            }
            else
            {
                serverIndexText_color.a = 0;
                serverIndexTextAlphaChangeKey = false;
            }
        }
        serverIndexText.color = serverIndexText_color;
        if (serverIndexTextAlphaChangeKey == false)
        {
            serverIndexText.gameObject.SetActive(false);
        }
    }

    #endregion
    public void GotoOfficialWebsite()
    {
        OpenWebsite("http://www.selbetix.example/");
    }
    public void OpenWebsite(string _url)
    {
        Application.OpenURL(_url);
    }


    public void GotoQuitPanel()
    {
        ChangePanel(PanelName.QuitPanel);
    }
    public void GoOutQuitPanel()
    {
        // Goes back to the panel that was current before the quit panel.
        ChangePanel(lastPanelName);
    }
    public void Quit()
    {
        Application.Quit();
    }
}
