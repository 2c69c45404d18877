// Stand-in for the SVoice speech library: Options imports its namespace and calls none of it.
namespace SVoice
{
    public static class SVoiceSettings
    {
    }
}
