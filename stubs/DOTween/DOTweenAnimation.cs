// Replacement for DOTween (DG.Tweening): DOTweenAnimation component, a move by an offset played on DOPlay.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3;
        public float duration = 1f;

        Tween tween;

        // Plays once: the move by endValueV3 from where the transform is now.
        public void DOPlay()
        {
            if (tween == null) tween = transform.DOMove(transform.position + endValueV3, duration);
        }
    }
}
