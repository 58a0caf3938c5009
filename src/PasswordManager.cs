/*
 * Collects a four-digit connection password from the keyboard and shows its status. passwords
 * holds one digit per field, with -1 marking an empty field. inputFieldIndex is a 1-based cursor
 * where 5 means past the last field. Digit keys write at the cursor and advance; Backspace or
 * Delete clears the field before it. Enter checks that all fields are filled and sends the joined
 * digits to PCModeManager. A saved "password" PlayerPrefs value prefills the fields on Start.
 * Message visibility and text are applied in LateUpdate from the requested state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PasswordManager : MonoBehaviour
{
    public static PasswordManager instance;
    private void Awake()
    {
        instance = this;

        Settings();

    }

    private void Settings()
    {
    }

    /// <summary>
    /// Needs at least four entries; UpdateSelectStatus and CheckPasswordFull treat -1 as empty.
    /// </summary>
    public int[] passwords;
    public TMP_Text passwordStatusMessage;
    public PasswordInputFieldController[] passwordInputFieldControllers;
    /// <summary>
    /// 1..4 points at a field; 5 means all four are filled and further digits are ignored.
    /// </summary>
    int inputFieldIndex = 1;
    VisbleStatus passwordStatusMessageVisbleStatus = VisbleStatus.Hide;
    PasswordStatusMessageType passwordStatusMessageType = PasswordStatusMessageType.Idle;
    const string passwordInvalidString = "连接密码无效,请重新输入";
    const string passwordConnectingString = "连接中  . . .  . . .";

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        SetPasswords();
        UpdateSelectStatus();
    }

    private void SetPasswords()
    {
        // The saved string is copied to PCModeManager and must start with four digit characters,
        // or int.Parse throws.
        if (PlayerPrefs.HasKey("password"))
        {
            PCModeManager.instance.password = PlayerPrefs.GetString("password");
            for (int i = 0; i < 4; i++)
            {
                int number = int.Parse(PCModeManager.instance.password[i].ToString());
                passwordInputFieldControllers[i].SetTextValue(number);
                passwords[i] = number;
            }
            // Prefilled fields put the cursor past the end, so typing does nothing until a digit
            // is deleted.
            inputFieldIndex = 5;
        }
    }

    private void Update()
    {
        CheckInput();
    }

    #region 控制交互函数
    void CheckInput()
    {
        // An else-if chain, so at most one key is handled per frame, with digits checked before
        // Enter and delete.
        if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
        {
            UpdatePassword(0);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            UpdatePassword(1);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            UpdatePassword(2);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            UpdatePassword(3);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            UpdatePassword(4);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
        {
            UpdatePassword(5);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
        {
            UpdatePassword(6);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
        {
            UpdatePassword(7);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
        {
            UpdatePassword(8);
        }

        else if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
        {
            UpdatePassword(9);
        }
        else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            StartVerify();
        }
        else if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
        {
            DeleteOnce();
        }
    }

    void MoveFieldIndex(bool isLeft)
    {
        OnClickFieldIndex(Mathf.Clamp(inputFieldIndex + (isLeft ? -1 : 1), 1, 4));
    }

    /// <summary>
    /// Example: with the cursor at 5, deleteIndex is 4, field index 3 is cleared and the cursor
    /// moves to 4. At cursor 1 nothing happens.
    /// </summary>
    void DeleteOnce()
    {
        if (inputFieldIndex > 1)
        {
            int deleteIndex = inputFieldIndex - 1;
            passwordInputFieldControllers[deleteIndex - 1].SetTextValue(-1);
            passwords[deleteIndex - 1] = -1;
            OnClickFieldIndex(deleteIndex);
        }
    }

    /// <summary>
    /// Example: at cursor 4 the digit goes into passwords[3] and the cursor moves to 5.
    /// </summary>
    void UpdatePassword(int number)
    {
        if (inputFieldIndex >= 1 && inputFieldIndex <= 4)
        {
            passwordInputFieldControllers[inputFieldIndex - 1].SetTextValue(number);

            passwords[inputFieldIndex - 1] = number;

            OnClickFieldIndex(inputFieldIndex + 1);

        }
    }

    /// <summary>
    /// Also reachable from UI clicks; choosing the current index returns without refreshing.
    /// </summary>
    public void OnClickFieldIndex(int _index)
    {
        if (inputFieldIndex == _index)
            return;
        inputFieldIndex = _index;
        UpdateSelectStatus();
        UpdateUnselectStatus();
        Mars.Tools.Log("OnClick : " + inputFieldIndex);
    }

    /// <summary>
    /// The caret goes to the first empty field regardless of the cursor, and every field before it
    /// is unselected. When all four are filled, none is selected.
    /// </summary>
    private void UpdateSelectStatus()
    {
        for (int i = 0; i < 4; i++)
        {
            if (passwords[i] == -1)
            {
                passwordInputFieldControllers[i].SetSelectStatus(true);
                break;
            }
            passwordInputFieldControllers[i].SetSelectStatus(false);
        }
    }

    /// <summary>
    /// Unselects empty fields after the cursor's field. With the cursor at 2, indices 3 and 2 are
    /// checked, while index 1 keeps its state.
    /// </summary>
    private void UpdateUnselectStatus()
    {
        for (int i = 3; i > inputFieldIndex - 1; i--)
        {
            if (passwords[i] == -1)
            {
                passwordInputFieldControllers[i].SetSelectStatus(false);
            }
        }
    }

    public void StartVerify()
    {
        if (CheckPasswordFull() == false)
        {
            // isNow applies visibility immediately; the text itself is written in the next
            // LateUpdate.
            SetPasswordStatusMessageVisble(VisbleStatus.Show, PasswordStatusMessageType.Invalid, true);
            return;
        }
        SetPasswordStatusMessageVisble(VisbleStatus.Show, PasswordStatusMessageType.Connecting, true);
        // Each digit is one character, so [1, 0, 2, 9] becomes "1029".
        PCModeManager.instance.StartVerify(passwords[0].ToString() + passwords[1].ToString() + passwords[2].ToString() + passwords[3].ToString());
    }

    bool CheckPasswordFull()
    {
        for (int i = 0; i < 4; i++)
        {
            if (passwords[i] < 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Intended for outside callers; the message appears on the next LateUpdate.
    /// </summary>
    public void SetPasswordInvalidVisble()
    {
        SetPasswordStatusMessageVisble(VisbleStatus.Show, PasswordStatusMessageType.Invalid);
    }
    #endregion

    #region 显示状态下自动变更ForUI
    private void SetPasswordStatusMessageVisble(VisbleStatus visbleStatus, PasswordStatusMessageType _passwordStatusMessageType, bool isNow = false)
    {
        passwordStatusMessageVisbleStatus = visbleStatus;

        if (isNow == true)
        {
            CheckPasswordInvalidVisbleStatus();
        }

        passwordStatusMessageType = _passwordStatusMessageType;
    }

    private void LateUpdate()
    {
        CheckPasswordInvalidVisbleStatus();
        CheckPasswordStatusMessage();
    }


    private void CheckPasswordInvalidVisbleStatus()
    {
        switch (passwordStatusMessageVisbleStatus)
        {
            case VisbleStatus.Show:
                if (passwordStatusMessage.enabled == false)
                {
                    passwordStatusMessage.enabled = true;
                }
                break;
            case VisbleStatus.Hide:
                if (passwordStatusMessage.enabled == true)
                {
                    passwordStatusMessage.enabled = false;
                }
                break;
            default:
                break;
        }
    }

    private void CheckPasswordStatusMessage()
    {
        switch (passwordStatusMessageType)
        {
            case PasswordStatusMessageType.Invalid:
                passwordStatusMessage.color = Color.red;
                passwordStatusMessage.text = passwordInvalidString;
                break;
            case PasswordStatusMessageType.Connecting:
                passwordStatusMessage.color = Color.black;
                passwordStatusMessage.text = passwordConnectingString;
                break;
            case PasswordStatusMessageType.Null:
                passwordStatusMessage.color = Color.black;
                passwordStatusMessage.text = "";
                break;
            default:
                break;
        }

        // Resetting to Idle makes each request write text and color once; Idle hits the default
        // case and leaves the message as it is.
        passwordStatusMessageType = PasswordStatusMessageType.Idle;
    }
    #endregion

    private void OnDisable()
    {
        // Hides the message at once and clears its text on the next LateUpdate after the object is
        // enabled again.
        SetPasswordStatusMessageVisble(VisbleStatus.Hide, PasswordStatusMessageType.Null, true);
    }
}
