/*
 * Store screen for revive packs: each pack button starts a purchase through StoreManager only when
 * the network is reachable, and otherwise shows a no-connection window that starts hidden and is
 * closed by its back button.
 */
using Privador;
using Privador.InternetConnectivity;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

public class ReviveUIScreen : UIScreen {

    GameObject noInternetPopup;
    public override void Awake() {
        base.Awake();
    }

    void Start()
    {
        // Looked up by child name and hidden once at start, so the window appears only after a
        // pack is pressed while offline.
        noInternetPopup = GlobalHelper.FindChildGameObject(transform, "Coins_Loading_Window", true);
        noInternetPopup.SetActive(false);
    }

    public override void OnClick(Button button) {
        base.OnClick(button);
        switch (button.name) {
            case "NOVICE":
                // The same reachability check guards all three packs, so no purchase request is
                // made while offline.
                if (OnlinedConnectivity.Instance.IsNetReachable(false)) {
                    SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.NovicePack);
                }
                else {
                    noInternetPopup.SetActive(true);
                }
                break;
            case "MASTER":
                if (OnlinedConnectivity.Instance.IsNetReachable(false)) {
                    SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.MasterPack);
                }
                else {
                    noInternetPopup.SetActive(true);
                }
                break;

            case "LEGEND":
                if (OnlinedConnectivity.Instance.IsNetReachable(false)) {
                    SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.LegendPack);
                }
                else {
                    noInternetPopup.SetActive(true);
                }
                break;
            case "BacktoRevivePacks":
                // Only hides the window; the player stays on this screen to pick a pack again.
                noInternetPopup.SetActive(false);
                break;
        }
    }
}
