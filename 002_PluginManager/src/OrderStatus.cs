/// <summary>
/// Groups the fixed two-character string codes used as order status values.
/// </summary>
internal class OrderStatus
{
    public const string Success = "00";
    public const string Failure = "01";
    public const string Refund = "99";
}
