// Stand-in for the Batch SDK (offers and push notifications): offline; an offer reaches the game only when the
// host hands one to BatchPlugin.Redeem.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
	public class Config { public string IOSAPIKey, AndroidAPIKey; }

	public class Resource
	{
		public string Reference;
		public int Quantity;
	}

	public class Offer
	{
		public Dictionary<string, string> AdditionalParameters = new Dictionary<string, string>();
		public List<Resource> Resources = new List<Resource>();
	}

	public class BatchPlugin : MonoBehaviour
	{
		public class UnlockModule
		{
			public event Action<Offer> RedeemAutomaticOffer;
			internal void Raise(Offer offer) { if (RedeemAutomaticOffer != null) RedeemAutomaticOffer(offer); }
		}

		public class PushModule
		{
			public string GCMSenderID;
			public void Setup() { }
			public void RegisterForRemoteNotifications() { }
		}

		static readonly List<BatchPlugin> started = new List<BatchPlugin>();
		static BatchPlugin() { Host.Resetting += started.Clear; }

		public UnlockModule Unlock { get; } = new UnlockModule();
		public PushModule Push { get; } = new PushModule();

		public void StartPlugin(Config config) { started.Add(this); }

		// Host side: every live started plugin redeems the offer as Batch would; false when there is none.
		public static bool Redeem(Offer offer)
		{
			started.RemoveAll(p => !p);
			foreach (BatchPlugin p in started.ToArray()) p.Unlock.Raise(offer);
			return started.Count > 0;
		}
	}
}
