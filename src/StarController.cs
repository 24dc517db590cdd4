using UnityEngine;

/// <summary>
/// Shows GameLogic's star dragons one by one as they are earned. They always follow the dragon;
/// only their renderers are turned on and off.
/// </summary>
public class StarController : MonoBehaviour {
	private PathFollowerChild[] stars;
	private int numShown;

	void Start() {
		GameLogic game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		stars = new PathFollowerChild[] {game.starFollower1, game.starFollower2, game.starFollower3, game.starFollower4, game.starFollower5};
		foreach (PathFollowerChild star in stars) {
			Show(star, false);
		}
	}

	public bool AddStar() {
		if (numShown == stars.Length) {
			return false;
		}
		Show(stars[numShown++], true);
		return true;
	}

	public bool RemoveStar() {
		if (numShown == 0) {
			return false;
		}
		Show(stars[--numShown], false);
		return true;
	}

	public void SetVisibility(bool visible) {
		for (int i = 0; i < numShown; i++) {
			Show(stars[i], visible);
		}
	}

	void Show(PathFollowerChild star, bool visible) {
		foreach (Renderer r in star.GetComponentsInChildren<Renderer>()) {
			r.enabled = visible;
		}
	}
}
