using Privador;
using Privador.UI;
using UnityEngine.UI;

/// <summary>
/// The coin-pack store. Each pack's button holds its StoreCoinItem; a pack asked for goes to the
/// billing service through StoreManager, as the store's other in-app items do.
/// </summary>
public class StoreCoinsScreen : UIScreen
{
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        StoreCoinItem pack = button.GetComponent<StoreCoinItem>();
        if (pack != null)
        {
            SingleTon<StoreManager>.Instance.PurchaseItem(pack.itemID);
        }
    }
}
