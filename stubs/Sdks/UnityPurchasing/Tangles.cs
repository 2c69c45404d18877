// Stand-in for the receipt key classes that Unity IAP generates into a project. They hold no key:
// the data is empty, and the stand-in validator does not read it.
namespace UnityEngine.Purchasing.Security
{
    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
