/*
 * Draws the object's path as a line: once per second it records the current position, redraws the
 * LineRenderer through every stored point, and sets the material's horizontal texture scale to the
 * total path length so the texture repeats along the track.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Track_Controller : MonoBehaviour {

	private TrailRenderer myTrail;
	private Renderer myRernderer;
	private LineRenderer lineRanderer;
	private List<Vector3> positions = new List<Vector3>();
	// Use this for initialization
	void Start () {
		// Both a LineRenderer and a Renderer must be on the same object.
		lineRanderer = GetComponent<LineRenderer>();
		myRernderer = GetComponent<Renderer>();
		StartCoroutine (TrackTextureControll());
		positions.Add(transform.position);
	}
	IEnumerator TrackTextureControll(){
		while (true) {
			yield return new WaitForSeconds (1);
			float myDist = 0;
			positions.Add(transform.position);

			var splinePoints = new Vector3[positions.Count];
			for (int i = 0; i < splinePoints.Length; i++) {
				splinePoints[i] = positions[i];
			}
			lineRanderer.numPositions = positions.Count;
			lineRanderer.SetPositions(splinePoints);
			// Length is only summed once there are more than two points, so with two points the
			// scale stays 0; points (0,0,0), (1,0,0), (1,2,0) give 1 + 2 = 3.
			if (positions.Count > 2) {
				for (int i = 0; i < positions.Count - 1; i++) {
					myDist += Vector3.Distance (positions [i], positions [i + 1]);
				}
			}

			Vector2 textScale = myRernderer.material.mainTextureScale;
			textScale.x = myDist;
			textScale.y = 1;
			myRernderer.material.mainTextureScale = textScale;

		}
	}

}
