/*
 * Steers one flock member each frame from the neighbours found in a sphere around it, mixing
 * separation, alignment and cohesion. It then moves the member forward at a noise-varied speed
 * read from the shared BoidController.
 */
using System;
using UnityEngine;

public class BoidBehaviour : MonoBehaviour
{
	public BoidController controller;

	public float animationSpeedVariation = 0.2f;

	private float noiseOffset;

	private Vector3 GetSeparationVector(Transform target)
	{
		var direction = this.transform.position - target.transform.position;
		var distance = direction.magnitude;
		// The result has length 1 - distance/neighborDist: with neighborDist 2, a neighbour 0.5
		// away pushes with 0.75, and one at the edge pushes with 0.
		var adjustAmount = Mathf.Clamp01(1 - (distance / this.controller.neighborDist));
		return direction * (adjustAmount / distance);
	}

	void Start()
	{ 
		this.noiseOffset = UnityEngine.Random.value * 10;

		var animator = GetComponent<Animator>();
		if (animator) { 
			animator.speed = UnityEngine.Random.Range(-1.0f, 1.0f) * this.animationSpeedVariation + 1;
		}
	}

	void Update()
	{
		Vector3 pos = this.transform.position;
		Quaternion rotation = this.transform.rotation;
		
		var noise = Mathf.PerlinNoise(Time.time, this.noiseOffset) * 2 - 1;
		float velocity = this.controller.velocity * (1 + (noise * this.controller.velocityVariation));

		Vector3 separation = Vector3.zero;
		// Alignment and cohesion start from the controller's forward and position, so the
		// controller pulls every member as if it were one more neighbour.
		var alignment = this.controller.transform.forward;
		Vector3 cohesion = this.controller.transform.position;

		var targets = Physics.OverlapSphere(pos, this.controller.neighborDist, this.controller.searchLayer);
		
		foreach (var target in targets)
		{
			if (target.gameObject == this.gameObject)
			{
				continue;
			}
			Transform t = target.transform;

			separation += GetSeparationVector(t);
			alignment += t.forward;
			cohesion += t.position;
		} 
		
		// The divisor is the full hit count, including any hit that was skipped above as this
		// object.
		var average = 1.0f / targets.Length;

		alignment *= average;
		cohesion *= average;
		cohesion = (cohesion - pos).normalized;

		Vector3 direction = separation + alignment + cohesion;
		Quaternion targetRotation = Quaternion.FromToRotation(Vector3.forward, direction.normalized);

		if (targetRotation != rotation)
		{
			// Slerp weights the current rotation by ratio. With rotationCoeff 4 and deltaTime
			// 0.02, ratio is about 0.92, so each frame turns about 8% toward the target.
			float ratio = Mathf.Exp(-controller.rotationCoeff * Time.deltaTime);
			this.transform.rotation = Quaternion.Slerp(targetRotation, rotation, ratio);
		}
		
		this.transform.position = pos + this.transform.forward * (velocity * Time.deltaTime);
	}
}
