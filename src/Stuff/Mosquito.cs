/*
 * Clickable flying target that wanders inside a rectangle. The x range is zone.x to zone.y and the
 * y range is zone.z to zone.w. Until init is called Update does nothing. It then moves toward a
 * random target at a fixed speed and picks a new target on arrival. Each click costs one of three
 * hit points, and removal waits for onDeathAnimEnded, which hands the mosquito to its creator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mosquito : MonoBehaviour 
{
	public Animator anima;
	public Vector2 speedRange;
	public float targetDist;
	public AudioClip idleSound;
	public AudioClip damageSound;
	public AudioClip deathSound;
	public Vector4 zone;

	private bool isAlive;
	private Vector2 targetPoint;
	private float speed;
	private MosquitoCreator creator;
	private int hp = 3;
	
	void Update () 
	{
		if (!isAlive)
		{
			return;
		}
		// Arrival is checked per axis, so the window around the target is a square of half-size
		// targetDist, not a circle.
		if (Mathf.Abs (transform.position.x - targetPoint.x) < targetDist &&
		    Mathf.Abs (transform.position.y - targetPoint.y) < targetDist)
		{
			changeDirection();
		}
		else
		{
			move();
		}
	}

	void OnMouseDown()
	{
		onDamage();
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	public void init (MosquitoCreator aspCreator)
	{
		creator = aspCreator;
		speed = Random.Range(speedRange.x, speedRange.y);
		changeDirection();
		isAlive = true;
	}

	public void onDeathAnimEnded()
	{
		isAlive = false;
		StopAllCoroutines();
		creator.onAspKilled(this);
	}

	private void move ()
	{
		Vector2 tempPos = Vector2.MoveTowards (transform.position, targetPoint, speed * Time.deltaTime);
		transform.position = tempPos;
	}

	private void changeDirection ()
	{
		targetPoint = new Vector2 (Random.Range (zone.x, zone.y), Random.Range (zone.z, zone.w));
		// The x scale is flipped to face the target, which also overwrites any prefab scale with
		// ±1.
		if (transform.position.x > targetPoint.x)
		{
			transform.localScale = new Vector3 (-1, 1, 1);
		}
		else
		{
			transform.localScale = new Vector3 (1, 1, 1);
		}
	}

	private void onDamage()
	{
		// Clicks after hp reaches 0 are ignored, and the third click plays the death sound instead
		// of the damage sound.
		if (hp <= 0)
		{
			return;
		}
		hp--;
		anima.SetTrigger("Damage");
		if(hp<=0)
		{
			Global.instance.soundManager.playSound(deathSound);
		}
		else
		{
			Global.instance.soundManager.playSound(damageSound);
		}
	}

	private IEnumerator liveSound ()
	{
		while (true)
		{
			Global.instance.soundManager.playSound(idleSound);
			yield return new WaitForSeconds (Random.Range (5f, 8f));
		}
	}
}
