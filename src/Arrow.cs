using UnityEngine;

/// <summary>
/// Deactivate hides this object; nothing in this class calls it.
/// </summary>
public class Arrow : MonoBehaviour {

    //Deactivates the object this code is attached to
    private void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
