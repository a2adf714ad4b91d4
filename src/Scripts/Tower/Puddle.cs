/*
 * Base for timed ground areas that react to enemies entering and leaving a trigger zone. Awake
 * schedules destruction after livingTime; init passes the faction, which Start, running later,
 * gives to the "collider" child's trigger together with the enter and exit handlers and the
 * radius. On destruction each enemy still inside gets enemyOutSight, so subclasses can release
 * effects they added.
 */
using UnityEngine;

public abstract class Puddle : SpriteResizable
{
	public bool affectFlying = false;
    public float livingTime = 1;

    public int radius;
    [HideInInspector] public CustomAnimator animator;
    [HideInInspector] public string faction;

    protected ColliderTrigger _sightTrigger;

    public virtual void init(string faction_)
    {
        faction = faction_;
    }
	
	protected override void Awake()
	{
		base.Awake();
		animator = new CustomAnimator( GetComponentInChildren<Animator>() );

        // Lifetime is fixed at Awake; later changes to livingTime do not reschedule it.
        Destroy(gameObject, livingTime);
	}

    protected virtual void Start()
    {
        Transform tmpTr = transform.FindChild("collider");

        if (tmpTr != null)
        {
            _sightTrigger = tmpTr.GetComponent<ColliderTrigger>();
            _sightTrigger.faction = faction;
            // Hooked in Start rather than Awake so the faction set by init is already in place.
            _sightTrigger.onEnemyInZone += this.enemyInSight;
            _sightTrigger.onEnemyOutZone += this.enemyOutSight;
            _sightTrigger.setRadiusInPixels(radius);
        }
	}

    protected abstract void enemyInSight(GameObject enemy);
    protected abstract void enemyOutSight(GameObject enemy);

	private void Update()
	{
		animator.update();
	}

    private void OnDestroy() 
    {
        // The object cast checks for a plain null reference, skipping the work when no trigger was
        // found in Start.
        if ((object)_sightTrigger == null)
        {
            return;
        }

        foreach(var go in _sightTrigger.enemiesInZone)
        {
            if(go != null)
            {
                // Releases what enemyInSight added for enemies still in the zone when the puddle
                // vanishes.
                enemyOutSight(go);
            }
            else
            {
                Debug.LogError("Cannot destroy Puddle. Curret state is : " + States.Current.ToString());
            }
        }
		
        deinit();
    }

    public virtual void deinit()
    {
        _sightTrigger.deinit();
    }
}
