using UnityEngine;

/// <summary>
/// The rope-skipping race's manager as Jumper uses it: which jump record is playing
/// (jumpInfoIndex, 0 before the first), whether the player jumps on a device, and the check that
/// a jumper is still in the feed. The rope-skipping feed itself is not part of this code, so no
/// jumper ever goes stale here.
/// </summary>
public class RopeSkippingManager : MonoBehaviour
{
	public static RopeSkippingManager instance;

	public int jumpInfoIndex;
	public bool isUseDevice;

	void Awake()
	{
		instance = this;
	}

	public void CheckZombie(string _se, string _key)
	{
	}
}
