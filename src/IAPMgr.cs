using UnityEngine;

/// <summary>
/// Buys karma, the game's in-app currency, through the app store's billing service. The karma
/// buttons send the index of a product; karma is added only when the store answers that the
/// product was paid for.
/// </summary>
public class IAPMgr : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last manager to wake is the one the karma panel uses.
	/// </summary>
	public static IAPMgr instance;

	/// <summary>
	/// Store product ids, by the index that the karma buttons send (elemInt), and the karma each
	/// product gives, at the same index.
	/// </summary>
	public string[] productIds = { "karma_1000", "karma_3000", "karma_7500" };
	public int[] productKarma = { 1000, 3000, 7500 };

	/// <summary>
	/// The product the store is answering for; null when no purchase is under way.
	/// </summary>
	protected string pendingProductId = null;
	protected int pendingKarma = 0;

	void Awake() {
		instance = this;
	}

	public void initiatePurchase(int productIndex) {
		if (productIndex < 0 || productIndex >= productIds.Length || productIndex >= productKarma.Length) {
			MyGameMgr.getInstance().showMessage("That purchase is not available.");
			return;
		}
		// One purchase at a time: a second tap while the store is answering is ignored.
		if (pendingProductId != null) {
			return;
		}
		pendingProductId = productIds[productIndex];
		pendingKarma = productKarma[productIndex];
		StoreBilling.purchase(pendingProductId, onPurchaseResult);
	}

	/// <summary>
	/// The store's answer. Only a paid answer for the product asked for adds karma.
	/// </summary>
	protected void onPurchaseResult(string productId, bool paid, string error) {
		if (pendingProductId == null || productId != pendingProductId) {
			return;
		}
		int karma = pendingKarma;
		pendingProductId = null;
		pendingKarma = 0;

		if (!paid) {
			Debug.Log("Purchase of " + productId + " not completed: " + error);
			MyGameMgr.getInstance().showMessage("Purchase not completed");
			return;
		}

		GuiInventoryTradeSpecial.modifyKarma(karma);
		// Back to the special shop, which reads the new balance when shown; the message comes
		// after the switch so it stays on screen.
		SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTradeSpecial");
		MyGameMgr.getInstance().showMessage("You purchased " + karma + " Karma");
	}
}
