/*
 * Collects the MeshFilters of a GameObject and all its descendants into a public list, visiting
 * children before the object itself, so deeper meshes come first.
 */
using UnityEngine;

using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class meshCombinator : MonoBehaviour {

    public List< MeshFilter > meshes;

    public int i;

    public void combineMeshes() {
		
    }
    public void getMeshes(GameObject g) {
        // The list is created on first use; later calls keep appending to it.
        if (meshes == null) {
            meshes = new List<MeshFilter>();
        }
        if (g.transform.childCount > 0) {
            for (int i = 0; i < g.transform.childCount; i++) {
                getMeshes(g.transform.GetChild(i).gameObject);
            }
        }
        if (g.GetComponent<MeshFilter>() != null) {
            meshes.Add(g.GetComponent<MeshFilter>());
        }
    }
}
