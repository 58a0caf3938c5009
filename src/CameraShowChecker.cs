/*
 * Shows the assigned model, or when none is set this object's own children, only while this
 * object's renderer is visible to some camera, through Unity's OnBecameVisible and
 * OnBecameInvisible messages. Awake adds a MeshRenderer if missing and hides every child first.
 */
using UnityEngine;

public class CameraShowChecker : MonoBehaviour 
{

	public GameObject				model;
	
	private GameObject[]			childModels;

	private MeshRenderer			meshRenderer;
	
	void Awake () 
	{
		Settings();
	}
	
	private void Settings()
	{
		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if(meshRenderer == null)
			meshRenderer = gameObject.AddComponent<MeshRenderer>();

		childModels = new GameObject[transform.childCount];
		for(int i = 0; i < childModels.Length; i ++)
		{
			childModels[i] = transform.GetChild(i).gameObject;
			childModels[i].SetActive(false);
		}
	}

	void OnBecameVisible () 
	{
		SetChildrenShow(true);
	}

	void OnBecameInvisible()
	{
		SetChildrenShow(false);
	}

	private void SetChildrenShow(bool _isShow)
	{
		if(model)
		{
			model.SetActive(_isShow);
		}
		else
		{
			name = _isShow.ToString();
			for(int i = 0; i < childModels.Length; i ++)
			{
				childModels[i].SetActive(_isShow);
			}
		}
	}
}
