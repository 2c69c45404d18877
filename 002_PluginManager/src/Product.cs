//商品
public class Product
{
    /// <summary>
    /// Instance fields hold one product's values as strings.
    /// </summary>
    public string id;
    public string type;
    public string name;
    public string currencyId;
    public string price;
    public string rate;
    public string extInfo;
    /// <summary>
    /// The static fields name the JSON keys under which each of the matching instance fields is
    /// carried.
    /// </summary>
    public static string productId = "id";
    public static string productType = "type";
    public static string productName = "name";
    public static string productCurrentId = "currencyId";
    public static string productPrice = "price";
    public static string productRate = "rate";
    public static string productExtInfo = "extInfo";

}
