/*
 * Makes scenery react to shots and wind. Each hit is one-shot through `death`. A hit tree gets a
 * rigidbody and an impulse at the hit point, plays its sound, then sinks and squashes once it
 * settles. A hit lamp tips the same way and is frozen in place when it stops. Wind sways the
 * rotation and then restores it.
 */
using UnityEngine;
using System.Collections;

public class Tree_Controller : MonoBehaviour
{
	/// <summary>
	/// Set by the first HitTree or HitLight, so later hits return at once. Wind ignores it.
	/// </summary>
	public bool death;

    public void HitTree(Vector3 _dir, Vector3 _point)
    {
        if (death) return;

        death = true;
        // Enables the box collider so the added rigidbody collides while falling.
        GetComponent<BoxCollider>().enabled = true;
        gameObject.AddComponent<Rigidbody>().AddForceAtPosition(_dir, _point, ForceMode.Impulse);
        gameObject.GetComponent<Rigidbody>().angularDrag = 5;
        // Freezing Y rotation stops the falling tree from spinning about the vertical axis.
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY;

        StartCoroutine(TreeAnimate());
    }

    public void HitLight(Vector3 _dir, Vector3 _point)
    {
        if (death) return;

        death = true;
        gameObject.AddComponent<Rigidbody>().AddForceAtPosition(_dir, _point, ForceMode.Impulse);
        gameObject.GetComponent<Rigidbody>().angularDrag = 2;

        StartCoroutine(LampAnimate());
    }

    public void Wind(Vector3 _dir)
    {
        StartCoroutine(MoveTreeByWind(_dir));
    }

    IEnumerator MoveTreeByWind(Vector3 _dir)
    {
        var rot = transform.rotation;

        float t = 0;
        while (t < 0.5f)
        {
            // The target is taken from the current rotation, so the tree keeps turning in _dir. At
            // 0.1 per second, each phase lasts about five seconds of game time.
            transform.rotation = Quaternion.Lerp(transform.rotation, transform.rotation * Quaternion.Euler(_dir), t);
            t += Time.deltaTime * 0.1f;
            yield return null;
        }

        t = 0;
        while (t < 0.5f)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, rot, t);
            t += Time.deltaTime * 0.1f;
            yield return null;
        }

        // Snaps to the stored rotation, because the lerp stops before it reaches it exactly.
        transform.rotation = rot;
    }

    IEnumerator TreeAnimate()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<AudioSource>().Play();

        // Polls every 0.25 seconds until speed drops to 0.02 or below.
        while (GetComponent<Rigidbody>().velocity.magnitude > 0.02f)
        {
            yield return new WaitForSeconds(0.25f);
        }

        // A new pivot at the tree's position takes the scale. Removing the rigidbody keeps physics
        // from moving it during the shrink.
        var pivot = new GameObject();
        pivot.transform.position = transform.position;
        transform.SetParent(pivot.transform);

        Vector3 sc = pivot.transform.localScale;
        Destroy(GetComponent<Rigidbody>());

        float scaleY = 1;
        // scaleY falls by 1 per second, so reaching 0.5 takes about half a second. Meanwhile the
        // pivot sinks 0.5 units per second, about 0.25 units in all.
        while (scaleY > 0.5f)
        {
            pivot.transform.position -= Vector3.up * Time.deltaTime * 0.5f;
            sc.y = scaleY;
            pivot.transform.localScale = sc;
            scaleY -= Time.deltaTime;
            yield return null;
        }
    }


    IEnumerator LampAnimate()
    {
        yield return new WaitForSeconds(0.1f);

        while (GetComponent<Rigidbody>().velocity.magnitude > 0.02f)
        {
            yield return new WaitForSeconds(0.25f);
        }

        // Same pivot and rigidbody removal as the tree, without the sinking.
        var pivot = new GameObject();
        pivot.transform.position = transform.position;
        transform.SetParent(pivot.transform);

        Destroy(GetComponent<Rigidbody>());

    }
}
