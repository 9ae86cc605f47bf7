/*
 * Registers itself for the SDK's purchase callbacks on Awake and handles results for two product
 * IDs. One enables premium and hides banner and cross-promo ads. The other tells the end state
 * that a revive was bought. Failures are logged and shown in a notice popup.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using main;

public class IAPPurchase : MonoBehaviour, IPurchaseDelegate
{
	public const string productId1 = "com.evtator.colorroad.remove_ads";
	public const string productId2 = "com.evtator.colorroad.buy_revive_life";
	
	void Awake()
	{
		VoodooSauce.RegisterPurchaseDelegate(this);
	}

	#region IPurchaseDelegate
	public void OnInitializeSuccess()
	{
		dcUtil.Log("IAPPurchase.OnInitializeSuccess");
	}

	public void OnInitializeFailure(InitializationFailureReason reason)
	{
		dcUtil.Log(reason.ToString());
	}

	public void OnPurchaseComplete(string productId)
	{
		// Product IDs matching neither constant are only logged.
		dcUtil.Log(productId);

		if( productId == productId1)
		{
			// The IsPremium check keeps a repeated completion from rerunning the unlock and popup.
			if( !VoodooSauce.IsPremium())
			{
				VoodooSauce.EnablePremium();
				VoodooSauce.HideBanner();
				VoodooSauce.HideCrossPromo();

				if (UI.Instance != null)
				{
					UI.Instance.ready.CheckPremium();
					UI.Instance.noticePopup.Show("Success to remove Ads!");
				}
			}
		}
		else if( productId == productId2)
		{
			GameController.Instance.gamestateEnd.OnBuyReviveLifeSuccess();
		}
	}

	public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
	{
		dcUtil.Log("OnPurchaseFailure = " + productId);
		dcUtil.Log(reason.ToString());
		// A duplicate transaction is handled as a completed purchase, so an item already paid for
		// is still delivered.
		if( reason == PurchaseFailureReason.DuplicateTransaction)
		{
			this.OnPurchaseComplete(productId);
		}
		else
		{
			// The popup shows the failure reason's enum name.
			if (UI.Instance != null)
			{
				UI.Instance.noticePopup.Show(reason.ToString());
			}
		}
	}
	#endregion
}
