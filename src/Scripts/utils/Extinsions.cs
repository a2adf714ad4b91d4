using System;

public static class Extinsions
{
    // The second turret of each branch (A02, B02, C02, D02, both levels): the slowing kind.
    public static bool isType02(Turret.Type type)
    {
        return type.ToString().Substring(1, 2) == "02";
    }

    // An atlas is named after its bundle ("turrets_atlas" -> turrets); anything else is undefined.
    public static AssetBundleType getAssetBundleType(string atlasName)
    {
        foreach (AssetBundleType t in Enum.GetValues(typeof(AssetBundleType)))
        {
            if (t != AssetBundleType.none && t != AssetBundleType.undefined && atlasName.StartsWith(t.ToString()))
            {
                return t;
            }
        }
        return AssetBundleType.undefined;
    }
}
