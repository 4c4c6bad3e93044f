// Stand-in for the store's billing service: nothing is ever bought here, so a restore finds nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
	public static class StoreBilling
	{
		/// <summary>Product IDs the store has on record for this player; this stand-in sells nothing, so it stays empty.</summary>
		static readonly List<string> owned = new List<string>();

		/// <summary>Asks the store to restore earlier purchases; returns the product IDs restored (none).</summary>
		public static string[] RestoreTransactions()
		{
			Debug.Log("[Billing] restore: " + (owned.Count == 0 ? "nothing was bought" : string.Join(", ", owned.ToArray())));
			return owned.ToArray();
		}
	}
}
