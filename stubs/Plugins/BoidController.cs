// Stand-in for the Boids sample's BoidController: spawns a flock and holds the settings its BoidBehaviours steer by.
using UnityEngine;

public class BoidController : MonoBehaviour
{
    public GameObject boidPrefab;
    public int spawnCount = 10;
    public float spawnRadius = 4f;
    /// <summary>Base swimming speed, units per second.</summary>
    [Range(0.1f, 20f)] public float velocity = 6f;
    /// <summary>How far a boid's speed wanders from velocity, as a fraction of it.</summary>
    [Range(0f, 0.9f)] public float velocityVariation = 0.5f;
    /// <summary>How quickly boids turn toward their steering direction.</summary>
    [Range(0.1f, 20f)] public float rotationCoeff = 4f;
    /// <summary>How far a boid looks for neighbours.</summary>
    [Range(0.1f, 10f)] public float neighborDist = 2f;
    /// <summary>Layers that hold the boids' colliders.</summary>
    public LayerMask searchLayer;

    void Start()
    {
        if (boidPrefab)
            for (int i = 0; i < spawnCount; i++) Spawn();
    }

    public GameObject Spawn() => Spawn(transform.position + Random.insideUnitSphere * spawnRadius);

    /// <summary>Adds a boid at <paramref name="position"/>, steered by this controller.</summary>
    public GameObject Spawn(Vector3 position)
    {
        var rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, Random.Range(0f, 360f), 0f), 0.3f);
        var boid = Instantiate(boidPrefab, position, rotation);
        // The boid's behaviour lives in the game's assembly; its public "controller" field is set by name.
        foreach (var behaviour in boid.GetComponents<MonoBehaviour>())
        {
            var field = behaviour.GetType().GetField("controller");
            if (field != null && field.FieldType == typeof(BoidController)) field.SetValue(behaviour, this);
        }
        return boid;
    }
}
