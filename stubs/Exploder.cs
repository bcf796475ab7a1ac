// Stand-in for the Exploder asset-store plug-in, not the plug-in itself: Explode breaks each other active object
// with a collider within Radius (it is made inactive) and pushes its rigidbody away with Force.
using UnityEngine;

public class ExploderObject : MonoBehaviour {
	public float Radius;
	public float Force;

	public void Explode () {
		foreach (var hit in Physics.OverlapSphere(transform.position, Radius)) {
			if (hit.gameObject == gameObject) continue;
			var body = hit.GetComponent<Rigidbody>();
			if (body) body.AddExplosionForce(Force, transform.position, Radius, 0);
			hit.gameObject.SetActive(false);
		}
	}
}
