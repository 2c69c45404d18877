using System.Collections.Generic;

/// <summary>
/// How a 9Apps payment was made: for real, as a test payment, or not at all.
/// </summary>
public enum PayType
{
    Real,
    Test,
    None
}

/// <summary>
/// The items sold through 9Apps.
/// </summary>
public enum ProductName
{
    AlphaPack,
    UmpteenPack,
    JumboPack,
    MammothPack,
    ColossalPack,
    NoviceRevivePack,
    MasterRevivePack,
    LegendRevivePack
}

/// <summary>
/// Each item's name in the 9Apps product list.
/// </summary>
public static class NineAppsConstants
{
    public static Dictionary<ProductName, string> ProductNames = new Dictionary<ProductName, string>()
    {
        { ProductName.AlphaPack, "Alpha Pack" },
        { ProductName.UmpteenPack, "Umpteen Pack" },
        { ProductName.JumboPack, "Jumbo Pack" },
        { ProductName.MammothPack, "Mammoth Pack" },
        { ProductName.ColossalPack, "Colossal Pack" },
        { ProductName.NoviceRevivePack, "NOVICE REVIVIE PACK" },
        { ProductName.MasterRevivePack, "MASTER REVIVE PACK" },
        { ProductName.LegendRevivePack, "LEGEND REVIVE PACK" }
    };
}
