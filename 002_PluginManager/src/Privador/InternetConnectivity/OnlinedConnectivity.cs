using Privador.UI;
using UnityEngine;

namespace Privador.InternetConnectivity
{
    /// <summary>
    /// Whether the device reaches the network; asked to, it tells the player when it does not.
    /// </summary>
    public class OnlinedConnectivity : SingleTon<OnlinedConnectivity>
    {
        public bool IsNetReachable(bool showMessage = false)
        {
            bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
            if (!reachable && showMessage && UIPopUpManager.Instance != null)
            {
                UIPopUpManager.Instance.ShowPopup(string.Empty, TextUtils.Get(Locale.NO_INTERNET));
            }
            return reachable;
        }
    }
}
