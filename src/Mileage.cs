/*
 * Shows a mileage number that rises and fades out. StartAnimation sets the text and sets alpha to
 * 1, and each frame alpha drops by deltaTime until it falls to 0.1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Mileage : MonoBehaviour
{
	public static Mileage instance;
	CanvasGroup canvasGroup;

	float alpha;

	TMP_Text textMesh;

	private void Awake()
	{
		instance = this;

		Settings();
	}

	void Settings()
	{
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
		textMesh = gameObject.GetComponentInChildren<TMP_Text>();
	}

	void Start()
	{
		Reset();
	}

	void Update()
	{
		Animating();
	}


	void Animating()
	{		
		if (alpha > 0.1f)
		{			
			alpha -= Time.deltaTime;
			UpdateCanvasGroup();
			// Height grows as alpha falls; alpha 0.5 gives y 100. Opacity stays 1 until alpha
			// reaches 0.5, then equals alpha times 2.
			transform.localPosition = Vector3.up * (0 + (1f - alpha) * 200);
		}
		else
		{			
			alpha = 0;
			UpdateCanvasGroup();
		}
	}

	void UpdateCanvasGroup()
	{		
		if (alpha > 0.5f)
		{			
			canvasGroup.alpha = 1;
		}
		else
		{			
			canvasGroup.alpha = alpha * 2;
		}
	}

	public void StartAnimation(int _mileage)
	{
		textMesh.text = _mileage.ToString();
		alpha = 1;
		canvasGroup.alpha = 1;
		transform.localPosition = Vector3.up * 0f;
	}

	void Reset()
	{		
		canvasGroup.alpha = 0;
		transform.localPosition = Vector3.zero;
	}
}
