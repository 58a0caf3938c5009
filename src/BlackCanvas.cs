/*
 * Fades a CanvasGroup between transparent and opaque over several frames, then notifies a chosen
 * GameObject through SendMessage. StartAnimation stores the direction, speed and callback. Update
 * steps the alpha each frame until it crosses a threshold, then snaps it, returns to Idle and
 * sends the message.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BlackCanvas : MonoBehaviour
{
	public static BlackCanvas instance;

	CanvasGroup canvasGroup;

	ShowType showType;
	float alpha;

	GameObject reciver;
	string funName;
	float animateSpeed;

	private void Awake()
	{
		instance = this;
		
		this.Settings();
	}

	void Settings()
	{
		this.canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
	}

	void Start()
	{
		// This snaps the canvas to hidden and Idle, so a StartAnimation call made before this
		// Start runs is discarded.
		this.Reset();
	}

	void Reset()
	{
		this.SetAlphaImmediately(ShowType.Hide);
	}

	/// <summary>
	/// 立即设置Alpha值
	/// </summary>
	/// <param name="_showType"></param>
	void SetAlphaImmediately(ShowType _showType)
	{
		if (this.canvasGroup == null)
		{
			return;
		}
		this.canvasGroup.alpha = _showType == ShowType.Show ? 1 : 0;
		this.showType = ShowType.Idle;
	}

	void Update()
	{
		this.Animating();
	}

	/// <summary>
	/// 动效执行中
	/// </summary>
	void Animating()
	{
		switch (this.showType)
		{
			case ShowType.Show:
				// Alpha grows by deltaTime times speed until it passes 0.9, then jumps to 1. At
				// speed 2 and 60 fps, that is about 27 frames of 0.033 each.
				if (canvasGroup.alpha < 0.9f)
				{
					canvasGroup.alpha += Time.deltaTime * this.animateSpeed;
				}
				else
				{
					canvasGroup.alpha = 1;
					this.showType = ShowType.Idle;
					this.CallbackToReciver();
				}
				break;
			case ShowType.Hide:
				if (canvasGroup.alpha > 0.1f)
				{
					canvasGroup.alpha -= Time.deltaTime * this.animateSpeed;
				}
				else
				{
					canvasGroup.alpha = 0;
					this.showType = ShowType.Idle;
					this.CallbackToReciver();
				}
				break;
		}
	}

	/// <summary>
	/// 开始执行动效
	/// </summary>
	/// <param name="_showType">_show type.</param>
	/// <param name="_reciver">_reciver.</param>
	/// <param name="_funName">_fun name.</param>
	public void StartAnimation(ShowType _showType, GameObject _reciver, string _funName, float _animateSpeed)
	{
		this.showType = _showType;

		this.reciver = _reciver;
		this.funName = _funName;
		this.animateSpeed = _animateSpeed;
	}

	void CallbackToReciver()
	{
		if (this.reciver == null)
		{
			return;
		}
		// Nothing is sent when no receiver or method name was given. A receiver without that
		// method is ignored because of DontRequireReceiver.
		if (string.IsNullOrEmpty(this.funName))
		{
			return;
		}
		this.reciver.SendMessage(this.funName, SendMessageOptions.DontRequireReceiver);
	}
}
