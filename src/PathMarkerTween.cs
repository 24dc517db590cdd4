/*
 * Spins the object about y, 360 degrees every 5 s without end, incremental loops continuing the
 * turn instead of snapping back.
 */
using UnityEngine;

using Holoville.HOTween;

public class PathMarkerTween: MonoBehaviour {
    void Start() {
        const float timeToRotate = 5.0f;
        HOTween.To(
            gameObject.transform,
            timeToRotate,
            new TweenParms()
                .Prop("rotation", new Vector3(0, 360, 0), true) // rotate by 360 deg
                .Loops(-1, LoopType.Incremental)
                .Ease(EaseType.Linear)
        );

        const float markerPulseTime = 0.5f;
        // Pulses scale: relative true adds 0.6 on each axis over 0.5 s, then yoyo shrinks it back,
        // repeating forever.
        HOTween.To(
            gameObject.transform,
            markerPulseTime,
            new TweenParms()
                .Prop("localScale", new Vector3(0.6f, 0.6f, 0.6f), true)
                .Loops(-1, LoopType.Yoyo)
                .Ease(EaseType.EaseInOutQuad)
        );
    }
}
