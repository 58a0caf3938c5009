/*
 * Keeps a particle system under the player at a fixed height of -100 and copies the player's
 * rotation. It plays the system only while the fish manager's switchFishes flag is on and pauses
 * it otherwise.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
	private ParticleSystem particleSystem;

	bool isPlaying;

	Vector3 pos;

	Transform tranPlayer;

	void Awake()
	{
		this.Settings();
	}

	void Settings()
	{
		this.particleSystem = this.transform.GetComponent<ParticleSystem>();
	}

	void Start()
	{
		this.Init();
	}

	void Init()
	{
		this.SetParticleSystemStatus(false);
	}

	void SetParticleSystemStatus(bool _isPlaying)
	{
		// Play or Pause runs only when the requested state differs from the cached flag. Since the
		// flag starts false, the call from Init changes nothing.
		if (_isPlaying != this.isPlaying)
		{
			if (_isPlaying)
			{
				this.particleSystem.Play();
			}
			else
			{
				this.particleSystem.Pause();
			}
			this.isPlaying = _isPlaying;
		}
	}

	void LateUpdate()
	{
		this.FollowPlayer();
	}	

	void FollowPlayer()
	{
		this.SetParticleSystemStatus(FishManager.instance.switchFishes);

		if (FishManager.instance.switchFishes == false)
		{
			return;
		}

		if (this.TranPlayer() == null)
		{
			return;
		}

		this.pos = this.TranPlayer().position;
		this.pos.y = -100;

		this.transform.position = this.pos;
		this.transform.rotation = this.TranPlayer().rotation;
	}

	Transform TranPlayer()
	{
		// Caches the player's transform once found. Until GameManager and its player exist, this
		// returns null and the follow step is skipped.
		if (this.tranPlayer != null)
		{
			return this.tranPlayer;
		}

		if (GameManager.instance == null)
		{
			return null;
		}

		if (GameManager.instance.player == null)
		{
			return null;
		}

		this.tranPlayer = GameManager.instance.player.transform;

		return this.tranPlayer;
	}
}
