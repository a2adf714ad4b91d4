/*
 * Caches every Collider2D under this object at Awake as the wall set.
 */
using UnityEngine;

public class TrapsWall : MonoBehaviour {
	
	[HideInInspector]
	public Collider2D[] colliders;

	void Awake()
	{
		colliders = GetComponentsInChildren<Collider2D>();
	}	
}
