/*
 * Gives the camera its per-layer cull distances, then spins it slowly about its up axis.
 */
using UnityEngine;

public class CullDistance : MonoBehaviour {
	public float[] distances;

	void Start () {
		GetComponent<Camera>().layerCullDistances = distances;
	}

	void Update () {
		transform.Rotate(Vector3.up, 10 * Time.deltaTime);
	}
}
