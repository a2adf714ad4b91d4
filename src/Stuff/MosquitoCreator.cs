/*
 * While shown, spawns mosquitoes at the edges of an area, keeps at most maxCount alive, and writes
 * the kill count to a label. show starts the spawn loop, and hide destroys all live mosquitoes and
 * stops the loop. Killed mosquitoes are removed through onAspKilled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MosquitoCreator : MonoBehaviour
{
	public Vector2 spawnRange;
	public int maxCount;
	public Vector4 spawnEdges;
	public GameObject aspPrefab;
	
	private List<Mosquito> mosquitos = new List<Mosquito> ();
	
	public UILabel counter;
	private int killed;

	public void show ()
	{
		mosquitos = new List<Mosquito>();
		StartCoroutine (creation ());
	}

	public void hide ()
	{
		foreach (Mosquito asp in mosquitos)
		{
			Destroy (asp.gameObject);
		}
		mosquitos.Clear ();
		StopAllCoroutines ();
	}

	public void onAspKilled(Mosquito asp)
	{
		mosquitos.Remove(asp);
		Destroy(asp.gameObject);
		// killed is never reset, so the count carries across show and hide.
		killed++;
		counter.text = killed.ToString();
	}
	
	private IEnumerator creation ()
	{
		while (true)
		{
			// At the cap the loop checks once a second; otherwise it waits a random spawnRange
			// delay after each spawn.
			if (mosquitos.Count < maxCount)
			{
				GameObject go = Instantiate (aspPrefab) as GameObject;
				float startFrom = Random.value;
				Vector3 sPos;
				if(startFrom < 0.5)//left or ride
				{
					// Example: startFrom below 0.25 gives x = -spawnEdges.x, and 0.25–0.5 gives
					// +spawnEdges.x, each with a random y from z to w.
					sPos = new Vector3(spawnEdges.x, Random.Range(spawnEdges.z, spawnEdges.w));
					if(startFrom < 0.25)//only half of objects from the left
					{
						sPos.x *= -1;
					}
				}
				else//up or down
				{
					// For startFrom 0.5–0.75 y is -spawnEdges.z, and from 0.75 it is
					// +spawnEdges.z. In both cases x is random between spawnEdges.x and y.
					sPos = new Vector3(Random.Range(spawnEdges.x, spawnEdges.y), spawnEdges.z);
					if(startFrom < 0.75)//only half of objects from the bottom
					{
						sPos.y *= -1;
					}
				}
				go.transform.position = sPos;
				
				Mosquito asp = go.GetComponent<Mosquito> ();
				asp.init (this);
				mosquitos.Add (asp);
				yield return new WaitForSeconds (Random.Range (spawnRange.x, spawnRange.y));
			}
			else
			{
				yield return new WaitForSeconds (1);
			}
		}
	}
}
