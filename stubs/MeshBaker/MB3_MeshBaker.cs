// Stand-in for Mesh Baker (MB3_MeshBaker): remembers the parts to combine and makes a result object with one renderer; no mesh is built.
using System.Collections.Generic;
using UnityEngine;

public class MB3_MeshCombiner
{
    public GameObject resultSceneObject;
}

public class MB3_MeshBaker : MonoBehaviour
{
    MB3_MeshCombiner combiner;
    readonly List<GameObject> parts = new List<GameObject>();

    // Per instance, not copied by Instantiate.
    public MB3_MeshCombiner meshCombiner
    {
        get
        {
            if (combiner == null) combiner = new MB3_MeshCombiner();
            return combiner;
        }
    }

    public void AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
    {
        if (deleteGOs != null) foreach (GameObject go in deleteGOs) parts.Remove(go);
        if (gos == null) return;
        foreach (GameObject go in gos)
        {
            if (go == null || parts.Contains(go)) continue;
            parts.Add(go);
            if (disableRendererInSource) foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true)) r.enabled = false;
        }
    }

    public void Apply()
    {
        if (meshCombiner.resultSceneObject == null) meshCombiner.resultSceneObject = new GameObject(name + "-mesh");
        GameObject result = meshCombiner.resultSceneObject;
        if (result.transform.childCount == 0)
        {
            var child = new GameObject(name + "-mesh-mesh");
            child.transform.SetParent(result.transform);
            // Unlike Mesh Baker, the result child gets only a bare MeshRenderer, with no
            // MeshFilter and no combined mesh.
            child.AddComponent<MeshRenderer>();
        }
    }
}
