// Stand-in for the Nice Vibrations plug-in (MoreMountains.NiceVibrations): the scripts import its
// namespace and call none of it; device vibration is not run.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
    }
}
