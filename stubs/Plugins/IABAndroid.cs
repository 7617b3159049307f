// Stand-in of the Android in-app billing plugin, written from the callers in src/: nothing is ever paid.
using UnityEngine;

public static class IABAndroid {
	public static void init(string key) {
		Debug.Log("billing: init");
	}

	public static void purchaseProduct(string sku) {
		Debug.Log("billing: purchase " + sku + " not paid");
	}
}
