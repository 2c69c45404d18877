namespace Privador.Network
{
    /// <summary>
    /// The player's session with the game's servers.
    /// </summary>
    public class NetworkManager : SingleTon<NetworkManager>
    {
        // Set by the contest login; a guest has no Google or Facebook account behind the login.
        public bool IsLoggedIn;
        public bool isGuest = true;

        void Awake()
        {
            DoNotDestroyOnLoad = true;
        }
    }
}
