using UnityEngine;
using System.Collections;

/// <summary>
/// Stack of menu panels, most recent on top; it only stores them and never shows or hides them.
/// </summary>
public class PanelQueue : MonoBehaviour
{
	Stack panelStack;
	
	void Awake()
	{
		// Created in Awake so callers' Start methods can push before this object's Start runs.
		panelStack = new Stack();
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	//Adds panel on top of current panel
	public void PushPanel(GameObject panel)
	{
		panelStack.Push(panel);
	}
	
	public GameObject PopPanel()
	{
		if (panelStack.Count > 0)
		{
			// Pop and Peek return null instead of throwing when the stack is empty.
			return (GameObject)panelStack.Pop();
		}
		else
		{
			return null;	
		}
	}
	
	public GameObject PeekPanel()
	{
		if (panelStack.Count > 0)
		{
			return (GameObject)panelStack.Peek();
		}
		else
		{
			return null;	
		}
	}
	
	public bool HasElements()
	{
		if (panelStack.Count > 0)
		{
			return true;
		}
		else
		{
			return false;	
		}
	}
}
