namespace Privador.Network
{
    /// <summary>
    /// The player's session with the game's servers.
    /// </summary>
    public class NetworkManager : SingleTon<NetworkManager>
    {
    }
}
