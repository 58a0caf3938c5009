using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    public bool isPlayer;

    public string se;

    protected virtual void Awake()
    {
        Settings();
    }

    void Settings()
    {
    }
    protected virtual void Start()
    {
    }

    void Init()
    {
    }

    protected virtual void Update()
    {
    }

    public void UpdateSe(string _se)
    {
        se = _se;
    }

    protected virtual void OnEnable()
    {
        Init();
    }

    protected virtual void OnDisable()
    {
        isPlayer = false;

        CancelInvoke();
    }
}
