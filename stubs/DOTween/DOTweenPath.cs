// Replacement for DOTween (DG.Tweening): DOTweenPath component, moves its transform along waypoints at constant speed.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> waypoints = new List<Vector3>();
        public float duration = 1f;
        public int loops = 1;
        public bool autoPlay;

        List<Vector3> points;
        float length, elapsed;
        int loopsDone;
        bool playing, finished;

        void Start()
        {
            if (autoPlay) DOPlay();
        }

        // Starts the path from the transform's position on first play, resumes it after DOPause.
        public void DOPlay()
        {
            if (points == null)
            {
                points = new List<Vector3> { transform.position };
                points.AddRange(waypoints);
                for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
            }
            if (!finished) playing = true;
        }

        public void DOPause()
        {
            playing = false;
        }

        void Update()
        {
            if (!playing) return;
            elapsed += Time.deltaTime;
            if (elapsed >= duration)
            {
                loopsDone++;
                if (loops < 0 || loopsDone < loops) elapsed = duration > 0f ? elapsed % duration : 0f;
                else
                {
                    elapsed = duration;
                    playing = false;
                    finished = true;
                }
            }
            // Distance grows linearly with elapsed time, so the object moves at constant speed;
            // DOTween's default OutQuad ease is not applied to the path here.
            float d = duration > 0f ? length * elapsed / duration : length;
            for (int i = 1; i < points.Count; i++)
            {
                float seg = Vector3.Distance(points[i - 1], points[i]);
                if (d <= seg || i == points.Count - 1)
                {
                    Vector3 dir = points[i] - points[i - 1];
                    transform.position = seg > 0f ? Vector3.Lerp(points[i - 1], points[i], d / seg) : points[i];
                    if (dir != Vector3.zero) transform.rotation = Quaternion.LookRotation(dir);
                    return;
                }
                d -= seg;
            }
        }
    }
}
