/*
 * Sets up car wheel physics when Configure is called: missing wheel transforms are found by name,
 * a Rigidbody of at least 4000 mass is ensured, the maximum steer angle is derived from the
 * wheelbase, and each of the four main wheels gets a freshly built WheelCollider. shiftCentre ends
 * as the mean wheel contact point in the car's local space. CarSetting holds the inspector tunings
 * the colliders read.
 */
using UnityEngine;

using System.Linq;

public class CarSystem : MonoBehaviour {
    #region Variables

	[HideInInspector]
	public GameObject path;

	/// <summary>
	/// Filled by Configure in the order front right, front left, back right, back left; a missing
	/// wheel leaves its slot null.
	/// </summary>
	public Transform[] wheel;
	public WheelCollider[] wCollider;

	public CarWheelsTransform wheelsTransforms;

	public CarSetting carSetting;
    public Vector3 shiftCentre = new Vector3(0, -0.05f, 0);
	#endregion

    [System.Serializable]
    public class CarWheelsTransform
    {
		public Transform frontRight;
		public Transform frontLeft;
		public Transform backRight;
		public Transform backLeft;

		/// <summary>
		/// Looked up as direct children by name; Configure builds no colliders for these.
		/// </summary>
		public Transform backRight2;
		public Transform backLeft2;
	}

    [System.Serializable]
    public class CarSetting
    {
    	public bool showNormalGizmos;

    	public Transform carSteer;

        [Range(10000f, 60000f)]
        public float springs = 25000;

        [Range(1000f, 6000f)]
        public float dampers = 1500;

        [Range(60f, 200f)]
        public float carPower = 120;

        [Range(5f, 10f)]
        public float brakePower = 8.0f;

        [Range(20f, 30f)]
        public float limitSpeed = 30f;

        [Range(30f, 72f)]
        public float maxSteerAngle = 40f;

	}
	
	private Transform GetTransformWheel(string wheelName)
	{
		// Searches every scene object for the name, keeping only those under this root; a
		// parentless object with that name is skipped.
		GameObject[] FoundGameObjects = FindObjectsOfType(typeof(GameObject)).Select(g => g as GameObject).Where(g => g.name.Equals(wheelName) && g.transform.parent != null && g.transform.parent.root == transform).ToArray<GameObject>();
		
		// First match in FindObjectsOfType order, which covers active objects only; null when
		// nothing matches.
		if(FoundGameObjects.Length > 0)
			return FoundGameObjects[0].transform;
		return null;
	}

    public void Configure()
    {
	    if(!wheelsTransforms.frontRight) wheelsTransforms.frontRight = GetTransformWheel("FR");
	    if(!wheelsTransforms.frontLeft) wheelsTransforms.frontLeft	= GetTransformWheel("FL");
	    if(!wheelsTransforms.backRight) wheelsTransforms.backRight	= GetTransformWheel("BR");
	    if(!wheelsTransforms.backLeft) wheelsTransforms.backLeft	= GetTransformWheel("BL");
	    if(!wheelsTransforms.backRight2) wheelsTransforms.backRight2	= transform.Find("BR2");
	    if(!wheelsTransforms.backLeft2) wheelsTransforms.backLeft2	= transform.Find("BL2");
        
        if (!transform.GetComponent<Rigidbody>())
        {
            transform.gameObject.AddComponent<Rigidbody>();
        }
        // A lighter body is raised to 4000; a heavier one is kept.
        if (transform.gameObject.GetComponent<Rigidbody>().mass < 4000)
        {
            transform.gameObject.GetComponent<Rigidbody>().mass = 4000;
        }
        Vector3 wheelPresetLocal = wheelsTransforms.frontRight.localPosition;
		
        // Front-right to back-right distance times 12, clamped to 35..72 and truncated: a 2.5-unit
        // wheelbase gives 30, raised to 35; 4 units give 48. Both transforms must resolve here.
        carSetting.maxSteerAngle = (int)Mathf.Clamp(Vector3.Distance(wheelsTransforms.frontRight.transform.position, wheelsTransforms.backRight.transform.position) * 12, 35, 72);

        wheel = new Transform[4];
        wCollider = new WheelCollider[4];
        // Temporary helper: parenting it to a wheel at zero offset and then back to the car keeps
        // its world position, which turns the wheel centre into car-local coordinates.
        GameObject center = new GameObject("Center");
        Vector3[] cvector = new Vector3[4];
        Vector3 lossvector = new Vector3(0, 0, 0);
        int found = 0;
        wheel[0] = wheelsTransforms.frontRight; //Get Wheel GameObject
        wheel[1] = wheelsTransforms.frontLeft;
        wheel[2] = wheelsTransforms.backRight;
        wheel[3] = wheelsTransforms.backLeft;

        for (int i = 0; i < 4; i++)
        {
            if (wheel[i])
            {
                wCollider[i] = SetWheelComponent(i);
                center.transform.SetParent(wheel[i].transform); //Move Center object to wheel
                center.transform.localPosition = new Vector3(0, 0, 0);
                center.transform.SetParent(transform);

                // Moves down by the collider radius to the wheel's contact point; the helper's
                // local position is reset at the next wheel.
                cvector[i] = center.transform.localPosition -= new Vector3(0, wCollider[i].radius, 0);
                lossvector += cvector[i];
                found++;
            }
        }
        // The mean of the wheels found (frontRight and backRight, used above, always are).
        shiftCentre = lossvector / found;
        DestroyImmediate(center);
    }

    private WheelCollider SetWheelComponent(int w)
    {
        // An earlier collider object of the same name is removed, so repeated Configure calls
        // don't stack colliders.
        if (transform.Find(wheel[w].name + " - WheelCollider"))
        {
            DestroyImmediate(transform.Find(wheel[w].name + " - WheelCollider").gameObject);
        }

        GameObject colliderObject = new GameObject(wheel[w].name + " - WheelCollider");
        colliderObject.transform.SetParent(transform);
        colliderObject.transform.position = wheel[w].position; //Set to wheel position/rotation
        // The collider takes the car's rotation, not the wheel's, so any spin or steer on the
        // wheel mesh doesn't tilt it.
        colliderObject.transform.eulerAngles = transform.eulerAngles;

        WheelCollider wCollider = (WheelCollider)colliderObject.AddComponent(typeof(WheelCollider));

        WheelCollider thisCollider = colliderObject.GetComponent<WheelCollider>(); //Set References
        JointSpring sus = wCollider.suspensionSpring;
        sus.spring = carSetting.springs;
        sus.damper = carSetting.dampers;
        wCollider.suspensionSpring = sus;
        wCollider.suspensionDistance = 0.05f;
        // Half the mesh depth along z times the wheel's local z scale: a 0.7-deep mesh at scale 1
        // gives 0.35. The wheel needs a MeshFilter.
        wCollider.radius = wheel[w].GetComponent<MeshFilter>().sharedMesh.bounds.size.z * wheel[w].transform.localScale.z * 0.5f; //Set radius from mesh and scale
        wCollider.mass = 1500f;
        return thisCollider;
    }
}
