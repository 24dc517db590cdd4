using UnityEngine;

public class AudioSourceEx : MonoBehaviour {
 
    /// <summary>
    /// Plays a clip through a throwaway object at pos; the object lives exactly as long as the
    /// clip, so callers must not keep the returned source past that.
    /// </summary>
    public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos) {
        GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        tempGO.transform.position = pos; // set its position
        AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an AudioSource
        aSource.clip = clip; // define the clip
        aSource.Play();        
        Destroy(tempGO, clip.length); // destroy object after clip duration (this will also destroy the audio source)
        return aSource; // return the AudioSource reference
    }
 
}
