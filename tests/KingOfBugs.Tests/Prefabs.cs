using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// The unit prefabs that the game loads from Resources or holds in its DB lists: built in code the way the
// editor's prefabs are laid out (a body, its view, its collider and trigger areas, its FSM).
public static class Prefabs
{
	public static T unit<T>(string name, int hp, int attack, float speed = 60f) where T : Unit
	{
		var go = new GameObject(name);
		go.SetActive(false);
		T unit = go.AddComponent<T>();
		UnitCharacteristics chars = go.AddComponent<UnitCharacteristics>();
		chars.stats = new UnitStats { maxHitPoints = hp, speed = speed };
		chars.attack = attack;
		go.AddComponent<PlayMakerFSM>();
		var view = new GameObject("view");
		view.transform.parent = go.transform;
		view.AddComponent<SpriteRenderer>();
		view.AddComponent<Animator>();
		view.AddComponent<UnitView>();
		area<UnitCollider>(go, "collider", 0.1f).ellipseLayer = EllipseLayer.Units;
		area<ColliderTrigger>(go, "meleeArea", 0.2f);
		area<ColliderTrigger>(go, "sightArea", 0.8f);
		return unit;
	}

	static T area<T>(GameObject unit, string name, float size) where T : Ellipse
	{
		var go = new GameObject(name);
		go.transform.parent = unit.transform;
		go.transform.localScale = new Vector3(size, size * 2, 1);
		return go.AddComponent<T>();
	}

	// The prefab stands at its Resources path, out of the scene, ready to be instantiated.
	public static GameObject register(Component root, string path)
	{
		Resources.Register(path, root.gameObject);
		root.gameObject.SetActive(true);
		return root.gameObject;
	}

	// The king of every sword and armor, at "king/king_<sword><armor>/...", and every fence level at its prefabPath.
	public static void kingAndFences()
	{
		foreach (KingSwordData sword in Global.instance.kingSwordsDB)
			foreach (KingArmorData armor in Global.instance.kingArmorDB)
			{
				string suffix = "king_" + sword.animationSuffix + armor.animationSuffix;
				register(unit<King>(suffix, 100, 10), "king/" + suffix + "/" + suffix);
			}
		foreach (KingFenceData fence in Global.instance.kingFenceDB)
			foreach (KingFenceLevelData level in fence.levels)
				register(unit<Unit>("gate_" + level.type, 100, 5), level.prefabPath);
	}
}
