/*
 * A click plays the "rotateToLives" iTween event on its parent.
 */
using UnityEngine;

public class ScoreHolder : MonoBehaviour
{
    iTweenEvent showLives;

    // Use this for initialization
    void Start()
    {
        // Looked up once and reused on every click.
        showLives = iTweenEvent.GetEvent(transform.parent.gameObject, "rotateToLives");
    }
    
    void OnClick()
    {
        showLives.Play();
    }

}
