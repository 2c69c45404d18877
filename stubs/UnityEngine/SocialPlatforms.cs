// Stand-in for UnityEngine.SocialPlatforms: the social user profile.
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }
}
