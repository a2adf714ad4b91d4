/// <summary>
/// Asset bundle names; lookup by atlas name never matches none or undefined.
/// </summary>
public enum AssetBundleType
{
    none,
    undefined,
    battle_sprites,
    bugs,
    fences,
    king,
    levels1,
    levels2,
    levels3,
    music_common,
    music2,
    music3,
    traps,
    turrets,
    tutorial
}
