namespace Assets.Scripts.Enum
{
	/// <summary>Kind of build; GameManager.FalseGodCamera switches the race to Release.</summary>
	public enum BuildVersion { Debug, Release }
}
