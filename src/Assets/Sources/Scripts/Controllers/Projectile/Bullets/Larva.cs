/*
 * Keeps the unit prefab, faction and path given to init. spawn creates that unit at the larva's
 * current position through Utils.spawnUnit, and destroy removes the larva.
 */
using UnityEngine;

public class Larva : SpriteResizable
{
	private GameObject _unitPrefab;
	private string _faction;
	private WavePath _path;

	public void init(GameObject unitPrefab, string faction, WavePath path)
	{
		this._unitPrefab = unitPrefab;
		this._faction = faction;
		this._path = path;
	}

	public void spawn()
	{
		Utils.spawnUnit(this._unitPrefab, this._faction, transform.position, this._path);
	}

	public void destroy()
	{
		Destroy(gameObject);
	}
}
