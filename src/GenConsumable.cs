using UnityEngine;

public class GenConsumable : MonoBehaviour {
	public bool isCheckpoint;
	public bool isSpikeTrapConsumable;
    public GameObject[] consumables;
	
	void Awake() {
		GameObject go;
        // Consumables must not be empty; the picked prefab keeps its own rotation.
        int randCons = Random.Range(0, consumables.Length);
        go = (GameObject)Instantiate(consumables[randCons], transform.position, consumables[randCons].transform.rotation);
		
		if(isSpikeTrapConsumable) {
			go.GetComponent<Consumable>().playAppearParticle = false;
		}
		
		//create a heirarchy structure b/c we aren't making these prefabs (we can't in this case b/c we want to parent them to our object)
		if(isCheckpoint) {
			// Checkpoints attach the pickup to this object's parent instead, so a checkpoint
			// spawner must have a parent.
			go.transform.parent = gameObject.transform.parent.transform;
		}
		else {
			go.transform.parent = gameObject.transform;
		}
	}
}
