// The two sides of a battle; a unit's collider is tagged with its faction.
public class Factions
{
    public const string HERO = "Hero";
    public const string MONSTER = "Monster";

    public static readonly Factions instance = new Factions();

    public bool isFaction(string tag)
    {
        return tag == HERO || tag == MONSTER;
    }

    public bool isAlly(string a, string b)
    {
        return isFaction(a) && a == b;
    }

    public bool isEnemy(string a, string b)
    {
        return isFaction(a) && isFaction(b) && a != b;
    }
}
