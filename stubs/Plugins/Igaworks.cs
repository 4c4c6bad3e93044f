// Stand-in for the IGAWorks Adbrix analytics plug-in: each event is logged.
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static class Adbrix
		{
			public static void firstTimeExperience(string name)
			{
				Debug.Log("[Adbrix] firstTimeExperience " + name);
			}

			public static void retention(string name)
			{
				Debug.Log("[Adbrix] retention " + name);
			}
		}
	}
}
