// Stand-in for Unity's legacy networking facts: this machine's player on the network. Peer links
// run on this machine, so its address is the loopback address; the guid is one per run.
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        public string ipAddress => "127.0.0.1";
        public string guid => Network.runGuid;
    }

    public static class Network
    {
        internal static readonly string runGuid = System.Guid.NewGuid().ToString("N");
        public static NetworkPlayer player => new NetworkPlayer();
    }
}

namespace UnityEngine.Assertions
{
    // The game imports this namespace and calls none of it; a namespace needs one type to exist.
    public static class Assert { }
}

namespace UnityEngine.Networking
{
    // The trivia quiz imports this namespace and calls none of it; a namespace needs one type to exist.
    public class UnityWebRequest { }
}
