/*
 * Serializable record of an asset bundle's type, download URL and version.
 */
using System;

[Serializable]
public class AssetBundleInfo
{
    public AssetBundleType type;
    public string url;
    public int version;
}
