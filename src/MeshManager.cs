/*
 * Holds inspector-assigned runner and rider mesh arrays, split by male and female, for other
 * scripts through the static instance set in Awake.
 */
using LitJson;
using UnityEngine;

public class MeshManager : MonoBehaviour 
{
	public static MeshManager instance;

	public RunnerMesh[] runnerMaleMeshes;
	public RunnerMesh[] runnerFemaleMeshes;
	public RiderMesh[] riderMaleMeshes;
	public RiderMesh[] riderFemaleMeshes;

	void Awake()
	{
		instance = this;
		Settings();
	}

	void Settings()
	{

	}

	void Start()
	{
		Init();
	}

	void Init()
	{
	}

	void Update()
	{
		
	}
}
