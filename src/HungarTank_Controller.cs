using UnityEngine;

/// <summary>
/// An enemy tank shown in the garage (Hungar_Camera.ShowTank).
/// </summary>
public class HungarTank_Controller : MonoBehaviour
{
    /// <summary>
    /// The distance the garage camera keeps from the tank: twice the radius of a sphere around
    /// its colliders, so the whole tank fits a 60 degree view.
    /// </summary>
    public float GetBounds()
    {
        float radius = 0;
        foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>())
        {
            Vector3 s = box.transform.lossyScale;
            Vector3 size = new Vector3(box.size.x * s.x, box.size.y * s.y, box.size.z * s.z);
            float dist = Vector3.Distance(box.transform.TransformPoint(box.center), transform.position);
            radius = Mathf.Max(radius, dist + size.magnitude / 2);
        }
        foreach (SphereCollider sphere in GetComponentsInChildren<SphereCollider>())
        {
            Vector3 s = sphere.transform.lossyScale;
            float dist = Vector3.Distance(sphere.transform.TransformPoint(sphere.center), transform.position);
            radius = Mathf.Max(radius, dist + sphere.radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
        }
        return radius * 2;
    }
}
