using System;
using System.Collections.Generic;

public static class Messenger {
	private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	/// <summary>
	/// Drops every listener; MessengerHelper calls it when its object goes away.
	/// </summary>
	public static void Cleanup() {
		eventTable.Clear();
	}
}
