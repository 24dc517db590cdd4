using UnityEngine;

/// <summary>
/// Keeps the level page index and the filled page dot in step with the centred page.
/// </summary>
public class UpdatePageID : MonoBehaviour {

	public UICenterOnChild center;
	
	GameObject pageDot1;
	GameObject pageDot2;
	
	string previousPageHolder = string.Empty;
	
	// Use this for initialization
	void Start () {
		Transform offsetSample = transform.FindChild("offset");
		
		pageDot1 = offsetSample.transform.FindChild("PageDot1").transform.FindChild("Dot_Filled").gameObject;
		pageDot2 = offsetSample.transform.FindChild("PageDot2").transform.FindChild("Dot_Filled").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if (center.centeredObject != null)
		{
			// The update runs only when the centred page changes, not on every frame.
			if (!previousPageHolder.Equals(center.centeredObject.name))
			{
				previousPageHolder = center.centeredObject.name;
				if ((center.centeredObject == null) || (center.centeredObject.name == "Page1Holder"))
				{
					LevelMenuTracker.Instance.LevelMenu = 1;
					pageDot1.SetActive(true);
					pageDot2.SetActive(false);
				}
				else if (center.centeredObject.name == "Page2Holder")
				{
					LevelMenuTracker.Instance.LevelMenu = 2;
					pageDot1.SetActive(false);
					pageDot2.SetActive(true);
				}
			}
		}
		else
		{
			// With no page centred, the index falls back to page 1 until a page is centred again.
			LevelMenuTracker.Instance.LevelMenu = 1;
			previousPageHolder = string.Empty;
		}
	}
}
