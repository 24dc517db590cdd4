/*
 * Damps an NGUI draggable panel while it is dragged past its bounds. Each frame, a nonzero
 * constrain offset scales the drag by scrollDampeningFactor, e.g. (1,1,0) at 0.5 becomes
 * (0.5,0.5,0), and momentum is cut once per fling.
 */
using UnityEngine;

public class UIDraggablePanelDamper : MonoBehaviour
{
    UIPanel mPanel;

    UIDraggablePanel draggablePanel;
    Vector3 originalScale;
    bool momentumSet = false;

    public float scrollDampeningFactor = 0.5F;
    public float momentumDampingFactor = 0.5F;

    void Start()
    {
        draggablePanel = GetComponent<UIDraggablePanel>();
        mPanel = GetComponent<UIPanel>();
        originalScale = draggablePanel.scale;
    }

    void Update()
    {
        Vector3 constraint = mPanel.CalculateConstrainOffset(draggablePanel.bounds.min, draggablePanel.bounds.max);
        bool overscrolling = constraint.magnitude > 0.001f;

        draggablePanel.scale = overscrolling ? originalScale * scrollDampeningFactor : originalScale;
        if (draggablePanel.currentMomentum == Vector3.zero)
        {
            // Clearing the flag when momentum stops lets the next fling be damped once.
            momentumSet = false;
        }
        else if (overscrolling && !momentumSet)
        {
            draggablePanel.currentMomentum *= momentumDampingFactor;
            momentumSet = true;
        }
    }
}
