// Stand-in for Unity's social platform types: a player profile as the platforms hand it out.
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }
}
