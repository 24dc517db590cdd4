// Stand-in for PlayMaker (Hutong Games' visual state machines): the FSMs are editor data; the events sent
// to them are kept in Fsm.Events.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		public List<string> Events { get; } = new List<string>();
		public void Event(string fsmEventName) { Events.Add(fsmEventName); }
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	HutongGames.PlayMaker.Fsm fsm;
	public HutongGames.PlayMaker.Fsm Fsm { get { return fsm ?? (fsm = new HutongGames.PlayMaker.Fsm()); } }
}
