// Stand-in for the BestHTTP web library: LeaderboardPlayerItem imports its namespace and calls none of it.
namespace BestHTTP
{
    public static class HTTPManager
    {
    }
}
