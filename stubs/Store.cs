// Stand-in for the app store's billing: it sells nothing here, so every purchase is answered
// unpaid. Only a test's own call to PayForTests may make it answer paid.
using System;

public static class Store
{
	static bool pays;

	public static void PayForTests(bool value) { pays = value; }

	public static void Purchase(string productId, Action<bool, string> onResult)
	{
		if (pays) onResult(true, null);
		else onResult(false, "no billing service on this device");
	}
}
