/*
 * Keeps the unit's faction and the UnitCollider found among its children in Awake, and exposes
 * delegates that other code subscribes to for the unit's death, resurrection, destruction and loss
 * of HP.
 */
using UnityEngine;

// A unit of the battle: its faction, its body's collider and the events of its life.
public class BaseUnit : MonoBehaviour
{
    public delegate void onKilledHandler(GameObject unit);
    public delegate void onResurrectedHandler(GameObject unit);
    public delegate void onDestroyedHandler(GameObject unit);
    public delegate void onNoHPHandler();

    public onKilledHandler onKilled;
    public onResurrectedHandler onResurrected;
    public onDestroyedHandler onDestroyed;
    public onNoHPHandler onNoHP;

    public bool isBoss = false;

    [HideInInspector]
    public string faction;
    [HideInInspector]
    public UnitCollider unitCollider;

    protected bool _dead = false;

    public bool isDead()
    {
        return _dead;
    }

    public void init(string faction_)
    {
        faction = faction_;
        // This relies on Awake having found the collider first. Without a child UnitCollider, only
        // the faction field is set.
        if (unitCollider != null)
        {
            unitCollider.faction = faction;
            // The collider's object is tagged with the faction, so tag checks through Factions see
            // "Hero" or "Monster".
            unitCollider.gameObject.tag = faction;
        }
    }

    protected virtual void Awake()
    {
        unitCollider = GetComponentInChildren<UnitCollider>();
    }
}
