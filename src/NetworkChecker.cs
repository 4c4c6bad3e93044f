using UnityEngine;

/// <summary>
/// Tells whether the device is online, and opens the scene's network error popup.
/// </summary>
public static class NetworkChecker
{
	/// <summary>
	/// The popup opened and not yet closed; a destroyed one reads as null.
	/// </summary>
	private static NetworkErrorController openedController;

	public static bool IsNetworkConnecting()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Opens the popup once until it is closed, however many callers notice the lost connection.
	/// </summary>
	public static void OpenNetworkError()
	{
		if (openedController != null)
		{
			return;
		}
		openedController = Object.FindObjectOfType<NetworkErrorController>();
		openedController.Open();
	}

	public static void CloseNetworkError()
	{
		openedController = null;
	}
}
