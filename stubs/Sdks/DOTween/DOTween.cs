// Stand-in for the DOTween tweening library: the files import its namespace and call none of it.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
