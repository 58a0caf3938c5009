namespace Assets.Scripts.Enum
{
    /// <summary>Kind of build; GameManager.FalseGodCamera sets Release.</summary>
    public enum BuildVersion { Release }
}
