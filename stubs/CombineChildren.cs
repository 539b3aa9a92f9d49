// Stands in for Unity's standard-asset script CombineChildren: at Start it combines the children's meshes into the
// object's own MeshFilter and sets done.
using System.Linq;
using UnityEngine;

public class CombineChildren : MonoBehaviour {
	public bool done;

	void Start() {
		var vertices = GetComponentsInChildren<MeshFilter>().SelectMany(f => f.mesh.vertices).ToArray();
		// Vertices only, untransformed, unlike Unity's script.
		GetComponent<MeshFilter>().mesh = new Mesh { vertices = vertices };
		done = true;
	}
}
