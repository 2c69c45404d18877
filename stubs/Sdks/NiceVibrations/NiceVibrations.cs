// Stand-in for the Nice Vibrations haptics library: the files import its namespace and call none of it.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
    }
}
