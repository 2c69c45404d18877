// Stand-in for the outside library of namespace d2: ContestUIScreen imports it and calls none of it.
namespace d2
{
    public static class D2
    {
    }
}
