/*
 * Offers a heart that revives the run; its yes runs the purchase.
 */
public class UIBuyHeartPopup : MsgBox
{
	public void Show(System.Action buy)
	{
		onYes = buy;
		Show();
	}
}
