/*
 * Base turret behaviour. Instantiation runs Awake, which finds the ant surface, view, sight area
 * and collider children and applies upgrades to the characteristics; init(faction, place) must
 * then position the turret on its turret place. Start binds the sight trigger, sizes it and the
 * view's radius display, builds the shell spawn map and finally calls the init() hook. Each enemy
 * entering or leaving sight calls the virtual checkEnemies, Update forwards to the update() hook,
 * and subclasses fire through createShot. Preview copies with isFake skip Start, Update and the
 * radius display.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// Только вариации A,B,C,D
/// </summary>
[ExecuteInEditMode]
public class Turret : MonoBehaviour 
{	
	public delegate void onAnimationEventDelegate();
	public delegate void onEnemyInSightHandler(GameObject enemy);
	public delegate void onEnemyOutSightHandler(GameObject enemy);
    public delegate void onDestroyedDelegate(GameObject e);

	/// <summary>
	/// Eight facing directions running clockwise from the top, numbered 0 to 7.
	/// </summary>
	public enum FacingDirection {
		T  = 0,
		TR = 1,
		R  = 2,
		BR = 3,
		B  = 4,
		BL = 5,
		L  = 6,
		TL = 7
	};
	
	/// <summary>
	/// Angle in degrees for each facing, counterclockwise from the right: T is 90, R is 0, B is -90
	/// and L is 180, with the diagonals at plus or minus 30 and 150 rather than 45.
	/// </summary>
	public static readonly Dictionary<FacingDirection, float> facingAngles = new Dictionary<FacingDirection, float>() {
		{FacingDirection.B, -90f},
		{FacingDirection.BL, -150f},
		{FacingDirection.L, 180f},
		{FacingDirection.TL, 150f},
		{FacingDirection.T, 90f},
		{FacingDirection.TR, 30f},
		{FacingDirection.R, 0f},
		{FacingDirection.BR, -30f}
	};
	
	public onEnemyInSightHandler onEnemyInSight;
	public onEnemyOutSightHandler onEnemyOutSight;

    public onDestroyedDelegate onDestroyed;
	
	public onAnimationEventDelegate onShotFiredEvent;
	public onAnimationEventDelegate onGotoIdleEvent;	
	
	public Type type;

    public int level = 1;
	
	[HideInInspector]
	public int antId = -1;

	[HideInInspector]
	public TurretChars chars;
	
	[HideInInspector]
	public string faction;
	
	[HideInInspector]
	public bool isFake = false;

	[HideInInspector]
	public UnitCollider turretCollider;

	public bool thereAnt;

	/// <summary>
	/// Feeds sellCost; the sale price comes from playerManager.getTurretSellCost given this value.
	/// </summary>
	public int _turretSummaryCost;

	public GameObject alterTurretPrefab;
	
	public GameObject nextTurretPrefab;	
	public GameObject nextTurretPrefab2;

	public AudioClip soundOnShot;
	
	/// <summary>
	/// Префаб пульки
	/// </summary>
	public GameObject shellPrefab;
	
	// Свойства типа урона
	public BugPropertyPic propertyPic1;
	public BugPropertyPic propertyPic2;
	public BugPropertyPic propertyPic3;
	
	/// <summary>
	/// Зона видимости турели
	/// </summary>
	protected ColliderTrigger _sightTrigger;
	
	protected TurretView _turretView;
	
	/// <summary>
	/// Споты с которых вылетают пульки. Создаются в Start на основе дочерних трансформов _turretView
	/// </summary>
	protected Dictionary<FacingDirection, GameObject> _shellSpawns = new Dictionary<FacingDirection, GameObject>();
	
	protected TurretPlace _turretPlace;
	
	private DragDropAntSurface _antSurface;
	
	public void init(string faction_, TurretPlace place_)
	{
		faction = faction_;

		_turretPlace = place_;

		Transform turretCenter = _turretPlace.turretCenter;

		// Z is set 0.001 less than the place's gamePositionZInFront value.
		transform.position = new Vector3(turretCenter.position.x,turretCenter.position.y,
			BaseGameSettings.gamePositionZInFront(_turretPlace.transform.position) - 0.001f);
		
		// The sight zone is centred on the place itself, not on turretCenter.
		_sightTrigger.transform.position = _turretPlace.transform.position;
	}
	
	void Awake()
	{
		// antSurface is optional; turrets without it return null from getAntSurface.
		Transform antSurfaceTransform = transform.FindChild("antSurface");
		
		if(antSurfaceTransform != null) {
			_antSurface = antSurfaceTransform.gameObject.GetComponent<DragDropAntSurface>();
		}
		
		_turretView = GetComponentInChildren<TurretView>();
		
		// sightArea and the collider child must exist, since their lookups are dereferenced
		// directly.
		Transform sightAreaTransform = transform.FindChild("sightArea");

		_sightTrigger = sightAreaTransform.GetComponent<ColliderTrigger>();
		
		turretCollider = transform.FindChild("collider").GetComponent<UnitCollider>();

		if(turretCollider == null)
			Debug.LogWarning("Can not find collider on turret : " + name);

		chars = GetComponent<TurretChars>();

        // Upgrades are applied in Awake, so chars.stats is final when Start reads the radii.
        chars.applyUpgrades();
	}	

	protected virtual void Start() {
		
		if(isFake) {
			return;
		}
		
		if(_sightTrigger != null) {
			_sightTrigger.faction = faction;				//фэкшин авторизации юнитов
			_sightTrigger.onEnemyInZone += enemyInSight;
			_sightTrigger.onEnemyOutZone += enemyOutSight;
			
			// A minRadius of zero or more adds an inner bound; a negative value sets only the
			// outer radius.
			if(chars.stats.minRadius >= 0) {
				_sightTrigger.setRadiusInPixels(chars.stats.maxRadius, chars.stats.minRadius);
			}else {
				_sightTrigger.setRadiusInPixels(chars.stats.maxRadius);
			}
		}
		
		//зон видимости башни
		_turretView.setRadius(chars.stats.maxRadius, chars.stats.minRadius);		
		
		_shellSpawns[FacingDirection.T] = _turretView.transform.FindChild("shot_T").gameObject;
		_shellSpawns[FacingDirection.TL] = _turretView.transform.FindChild("shot_TL").gameObject;
		// Right-side facings reuse the left-side spawn objects, so TR, R and BR share TL, L and
		// BL; only T and B have their own.
		_shellSpawns[FacingDirection.TR] = _shellSpawns[FacingDirection.TL];
		_shellSpawns[FacingDirection.L] = _turretView.transform.FindChild("shot_L").gameObject;
		_shellSpawns[FacingDirection.R] = _shellSpawns[FacingDirection.L];
		_shellSpawns[FacingDirection.BL] = _turretView.transform.FindChild("shot_BL").gameObject;
		_shellSpawns[FacingDirection.BR] = _shellSpawns[FacingDirection.BL];
        _shellSpawns[FacingDirection.B] = _turretView.transform.FindChild("shot_B").gameObject;

		// Called last, so subclasses can rely on the sight trigger, the radii and the spawn map.
		init();
	}

    /// <summary>
    /// Инициализация объекта турели
    /// </summary>
	protected virtual void init()
	{
        // subclass must implement this method
	}

    /// <summary>
    /// Действия совершаемые при каждом обновлении объекта в игровом цикле
    /// </summary>
	protected virtual void update()
	{
        // subclass must implement this method
	}
	
	void Update()
	{
		if(isFake) {
			return;
		}
		
		update();
	}

    /// <summary>
    /// Проверка попавших в радиус действия объекта противников и дальнейшее действие с ними
    /// </summary>
	protected virtual void checkEnemies() {
		// subclass must implement this method
	}

    /// <summary>
    /// Закладка противника в радиус действия объекта
    /// </summary>
    /// <param name="enemy">Игровой объект противника</param>
    private void enemyInSight(GameObject enemy) 
	{
		// The enemy argument is not passed on, so checkEnemies gets no information about which
		// enemy changed.
		checkEnemies();
    }

    /// <summary>
    /// Вынос противника из радиуса действия объекта
    /// </summary>
    /// <param name="enemy">Игровой объект противника</param>
    private void enemyOutSight(GameObject enemy) 
	{
	    checkEnemies();
	}
	
	/// <summary>
	/// Keeps the current RGB and applies the new alpha to both the view and its stand sprite
	/// through setColor.
	/// </summary>
	public void setAlpha(float a) {
		SpriteRenderer sr = _turretView.gameObject.GetComponent<SpriteRenderer>();		
		Color c = sr.color;
		c.a = a;
		setColor(c);
	}
	
	public void setColor(Color c) {
		SpriteRenderer sr = _turretView.gameObject.GetComponent<SpriteRenderer>();		
		sr.color = c;	
		
		// Requires a child named stand under the view.
		sr = sr.transform.FindChild("stand").gameObject.GetComponent<SpriteRenderer>();
		sr.color = c;		
	}
	
	
	public void showRadius() {
		if(isFake) {
			return;
		}
		_turretView.showRadius();
	}
	
	public void hideRadius() {
		if(isFake) {
			return;
		}		
		_turretView.hideRadius();
	}
	
	public void bulb() {
		_turretView.bulb();
	}	
	
	public DragDropAntSurface getAntSurface() {
		return _antSurface;
	}
	
	public TurretPlace getTurretPlace()
	{
		return _turretPlace;
	}
	
	public GameObject getCollider()
	{
		return transform.FindChild("collider").gameObject;
	}
	
	/// <summary>
	/// Вызывается при продаже башни игроком
	/// </summary>
	public virtual void destroy() {

        // Listeners are notified before the sight trigger is deinitialised and the object
        // destroyed.
        if (onDestroyed != null) {
            onDestroyed(gameObject);
        }

		if(_sightTrigger != null) {

			_sightTrigger.deinit();
		}
		
		Destroy(gameObject);
	}
	
	#region shell stuff
	protected void createShot(Vector3 basePoint, Vector3 viewPoint, Vector3 rotation, int shellSpeed, int splashRadius, GameObject target_, Vector3 lastTargetPos, Vector2 dispersion)
	{
		GameObject shotCopy = (GameObject)Instantiate(shellPrefab, basePoint,
                             Quaternion.identity);
		
		// The shell is instantiated at basePoint, then moved to the gamePosition of that point.
		shotCopy.transform.position = BaseGameSettings.gamePosition(basePoint);
		
		Bullet shell = shotCopy.GetComponent<Bullet>();
		
		// Shells without a Bullet component are left uninitialised.
		if(shell != null) {
			shell.init(this, target_, lastTargetPos, viewPoint, rotation, shellSpeed, splashRadius, dispersion);
		}		
	}
	
	public int sellCost {
		get {
			// Recomputed on each read from type and _turretSummaryCost.
			int cost = Global.instance.playerManager.getTurretSellCost(type, _turretSummaryCost);
			
			return cost;
		}
	}
	
	public float getPiercingMod() {
		List<TurretUpgradeData> upgrades = Global.instance.playerManager.findTurretUpgrades(type);
		float armorMod = 0;
		foreach(TurretUpgradeData ud in upgrades) {
			// The damage type check does not depend on ud, so either every upgrade's
			// physicalDamageIgnored is summed or the result is 0: upgrades of 0.1 and 0.15 give
			// 0.25 for a Type1 turret.
			if(chars.singleDamageType == Unit.DamageType.Type1)
				armorMod += ud.physicalDamageIgnored;
		}
		return armorMod;
	}		
	#endregion
    
    /// <summary>
    /// Unity serializes enum fields by numeric value, so inserting or reordering members changes
    /// the type stored in existing prefabs and scenes.
    /// </summary>
    public enum Type {
        // normal
        A01_1,
        A02_1,
        A03_1,
        A04_1,

        B01_1,
        B02_1,
        B03_1,
        B04_1,

        C01_1,
        C02_1,
        C03_1,
        C04_1,

        // upgraded
        A01_2,
        A02_2,
        A03_2,
        A04_2,

        B01_2,
        B02_2,
        B03_2,
        B04_2,

        C01_2,
        C02_2,
        C03_2,
        C04_2,

        // exodos
        D01_1,
        D01_2,
        D02_1,
        D02_2,
        D03_1,
        D03_2,
        D04_1,
        D04_2,
    }
}
