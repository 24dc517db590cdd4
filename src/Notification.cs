/*
 * Holds a sender component, a name and an optional Hashtable of data; the two-argument constructor
 * leaves data null.
 */
using UnityEngine;
using System.Collections;

public class Notification {
	public Component sender;
	public string name;
	public Hashtable data;
	
	public Notification (Component aSender, string aName) {
		sender = aSender;
		name = aName;
		data = null;
	}
	
	public Notification (Component aSender, string aName, Hashtable aData) {
		sender = aSender;
		name = aName;
		data = aData;
	}
}
