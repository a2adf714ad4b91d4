/*
 * On Awake, replaces its object with a prefab instance that keeps its position, rotation, parent
 * and name.
 */
using UnityEngine;

public class PrefabProxy : MonoBehaviour
{
	public GameObject prefab;

	void Awake ()
	{
		var go = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
		go.transform.parent = transform.parent;
		go.name = gameObject.name;
		Destroy(gameObject);
	}
}
