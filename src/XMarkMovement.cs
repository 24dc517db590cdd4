using UnityEngine;

/// <summary>
/// On the X-mark prefab: while GameLogic allows it and the pointer is held, the mark follows the
/// floor point under the pointer. GameLogic turns the controller off when the mark is placed.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class XMarkMovement : MonoBehaviour {
	public LayerMask floorLayer;

	private GameLogic game;
	private CharacterController cc;

	void Start() {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		cc = GetComponent<CharacterController>();
	}

	void Update() {
		RaycastHit hit;
		if (cc.enabled && game.XMarkMovementEnabled() && Input.GetMouseButton(0)
			&& Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, floorLayer)) {
			// The mark keeps its height above the floor.
			cc.Move(VectorXZ.VectorTo(transform.position, hit.point));
		}
	}
}
