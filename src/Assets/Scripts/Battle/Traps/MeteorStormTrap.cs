/*
 * Area effect that rains meteors for data.duration seconds: Start caches the wall colliders and
 * its own "collider" child and emits the first meteor, Update accumulates elapsed time and emits
 * again whenever it passes nextEmitTime, and the storm deinits and destroys itself once the
 * duration is exceeded. Each meteor lands at a random point that lies inside the storm's collider
 * and outside every wall collider, and receives the storm's faction and level data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MeteorStormTrap : Trap {
	
	public float emitFrequency = 1.0f;	
	
	public float emitRnd = 0.5f;
	
	public List<GameObject> meteorPrefabs;
	
	public GameObject radiusView;
	public GameObject radiusCollider;
	
	private float time;
	
	private float nextEmitTime;
	
	private Collider2D[] wallColliders;
	
	private Collider2D meteorCollider;
	
	public override void showExample (TrapLevelData ld)
	{
		base.showExample(ld);	
		
		setAlpha(1.0f);
		showRadius(data.radius);
	}
	
	public override void init (string faction_, TrapLevelData data)
	{		
		base.init (faction_, data);		
	}	
	
	void Update()
	{
		if(isFake) {
			return;
		}
		
		time += Time.deltaTime;
		
		if(time > data.duration) {
			deinit();
			Destroy(this.gameObject);
		}else if(time > nextEmitTime) {
			emitMeteor();
		}
	}
	
	protected override void Start()
	{	
		if(isFake) {
			return;
		}
		
		base.Start();
		
		wallColliders = States.State<BattleState>().trapsWall.colliders;
		
		meteorCollider = transform.FindChild("collider").GetComponent<Collider2D>();
		
		emitMeteor();
		
		showRadius(data.radius);
	}
	
	public void showRadius(int r) {
	
		float r2 = BaseGameSettings.pixelsToUnits(r);
		radiusView.transform.localScale = new Vector3(r2 * 3.2f,r2 * 3.2f,1);
		radiusCollider.transform.localScale = new Vector3(r2 * 3.2f,r2 * 3.2f,1);
		
		SpriteRenderer sr = radiusView.GetComponent<SpriteRenderer>();
		sr.enabled = true;		
	}
	
	private void emitMeteor() {
		Vector3 point = findPosition();
		
		if(point == Vector3.zero) {
			return;	
		}	
		
		// The next emission is spaced by emitFrequency plus or minus emitRnd; with the defaults
		// 1.0 and 0.5 the gap is uniform between 0.5 and 1.5 seconds. This is skipped when no
		// point is found, so Update tries again on the next frame.
		nextEmitTime += emitFrequency - emitRnd + UnityEngine.Random.value * 2 * emitRnd;
		
		GameObject meteorPrefab = meteorPrefabs[UnityEngine.Random.Range(0, meteorPrefabs.Count)];
		
		GameObject meteorObj = Instantiate(meteorPrefab) as GameObject;
		meteorObj.transform.position = point;
		Meteor meteor = meteorObj.GetComponent<Meteor>();
		meteor.init(faction, data);
	}
	
	private Vector3 findPosition() {
		
		// A zero radius, or 30 failed samples, yields Vector3.zero, which emitMeteor treats as no
		// position.
		if(data.radius == 0) {
			return Vector3.zero;
		}
		
		Vector3 point = Vector3.zero;
		
		int counter = 0;
		
		while(point == Vector3.zero && counter < 30) {
			
			// Samples fall within one world unit of the storm centre.
			Vector2 v = UnityEngine.Random.insideUnitCircle;
			v.x += transform.position.x;
			v.y += transform.position.y;
			
			bool interceptWalls = false;
			
			foreach(Collider2D c in wallColliders) {
				if(c.OverlapPoint(v)) {		
					interceptWalls = true;
					break;
				}
			}
			
			bool interceptMap = meteorCollider.OverlapPoint(v);
			
			if(!interceptWalls && interceptMap) {
				point = BaseGameSettings.gamePosition(v);
			}
			
			counter ++;
		}
		
		return point;		
	}
	
	protected override void checkEnemies ()
	{
		//do nothing
	}	
}
