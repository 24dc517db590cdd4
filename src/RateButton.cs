using UnityEngine;

public class RateButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// This click handler is empty, so a click has no effect.
    /// </summary>
    void OnClick()
    {
    }
}
