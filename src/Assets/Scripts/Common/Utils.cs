/*
 * Static helpers shared by gameplay and UI. They measure signed angles between 2D vectors, pick
 * random points inside colliders, and instantiate king, fence and monster objects from prefabs.
 * The create*Example methods only build and place the object, while createKing and createFence
 * call them and then overwrite the Unit stats with the player's equipped level data. spawnUnit
 * needs the battle state's orientation system and returns null without it. The rest are small
 * extensions for shuffling lists, cleaning clone names, copying components and mapping turret
 * types to icon names.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public static class Utils
{
	/// <summary>
	/// Vector2.Angle only gives 0–180, so the z of the cross product picks the side: a positive z
	/// means v2 lies counter-clockwise of v1. Example: v1=(1,0), v2=(0,1) gives Angle 90 and z=1,
	/// so the result is 270.
	/// </summary>
	public static float angleClockwiseDeg(Vector2 v1, Vector2 v2)
	{
		float angle = Vector2.Angle(v1, v2);
		float cross = Vector3.Cross(v1,v2).z;
		
		if (cross > 0)
		{
			angle = 360 - angle;
		}
		
		return angle;
	}
	
	/// <summary>
	/// This mirrors angleClockwiseDeg. For v1=(1,0), v2=(0,1) it returns 90, and for v2=(0,-1) z is
	/// -1, so it returns 270. Collinear vectors give 0 or 180.
	/// </summary>
	public static float angleCounterClockwiseDeg(Vector2 v1, Vector2 v2)
	{
		float angle = Vector2.Angle(v1, v2);
		float cross = Vector3.Cross(v1,v2).z;
		
		if (cross < 0)
		{
			angle = 360 - angle;
		}
		
		return angle;
	}

	/// <summary>
	/// A uniform point in the unit disc is scaled by the radius and shifted by the transform's
	/// world x,y. The collider offset and the transform scale are not applied.
	/// </summary>
	public static Vector2 getRandomPointInCircle (CircleCollider2D circle)
	{
		Vector2 newPos = UnityEngine.Random.insideUnitCircle;
		newPos *= circle.radius;
		newPos += new Vector2 (circle.transform.position.x, circle.transform.position.y);
		return newPos;
	}

	/// <summary>
	/// Works like the 2D overload, but the sphere is treated as a circle in the XY plane and its z
	/// is dropped.
	/// </summary>
	public static Vector2 getRandomPointInCircle (SphereCollider circle)
	{
		Vector2 newPos = UnityEngine.Random.insideUnitCircle;
		newPos *= circle.radius;
		newPos += new Vector2 (circle.transform.position.x, circle.transform.position.y);
		return newPos;
	}

	public static void MakePixelPerfect (this UIWidget widget, Vector3 initialOffset)
	{
		widget.MakePixelPerfect ();
		// The localPosition set by MakePixelPerfect is replaced. Example: width 101 and height 100
		// add (1,0,0) to initialOffset.
		widget.transform.localPosition = initialOffset + new Vector3 (widget.width % 2, widget.height % 2, 0);// offsetting to account for offcenter width/height
	}

	public static GameObject createKingExample (KingPlace place, KingSwordData swordData, KingArmorData armorData)
	{
		// The prefab path is "king/S/S", where S joins the sword and armor animation suffixes
		// behind "king_".
		string suffix = "king_" + swordData.animationSuffix + armorData.animationSuffix;
		GameObject prefab = Resources.Load<GameObject> ("king/" + suffix + "/" + suffix);

		// The place's own transform is snapped as a side effect, before the object is spawned
		// there.
		place.transform.position = place.transform.position.roundPosition005 ();
		GameObject go = UnityEngine.Object.Instantiate (prefab, place.transform.position.gamePosition (), Quaternion.identity) as GameObject;
		go.removeCloneInName ();
		return go;
	}

	public static GameObject createKing (KingPlace place)
	{
		string swordSkill = Global.instance.playerManager.getUsedSwordSkill ();
		KingSwordData swordData = Global.instance.findKingSwordData(swordSkill);
		string armorSkill = Global.instance.playerManager.getUsedArmorSkill ();
		KingArmorData armorData = Global.instance.findKingArmorData(armorSkill);
		KingArmorLevelData armorLevel = Global.instance.playerManager.getUsedArmorLevelData ();
		KingSwordLevelData swordLevel = Global.instance.playerManager.getUsedSwordLevelData ();

		// Level data overwrites the prefab's defaults after instantiation: armor protection
		// becomes max hit points and sword damage becomes attack.
		GameObject go = createKingExample (place, swordData, armorData);
		Unit unit = go.GetComponent<Unit> ();
		unit.charasteristics.maxHitPoints = armorLevel.protection;
		unit.charasteristics.attack = swordLevel.damage;
		return go;
	}

	public static GameObject createFenceExample (FencePlace place, KingFenceLevelData fenceLevel)
	{
		GameObject prefab = fenceLevel.prefab;

		place.transform.position = place.transform.position.roundPosition005 ();
		GameObject go = UnityEngine.Object.Instantiate (prefab, place.transform.position.gamePosition (), Quaternion.identity) as GameObject;
		go.removeCloneInName ();
		// Negating localScale.x mirrors the fence horizontally, and its children with it.
		if (place.flip)
		{
			Vector3 scale = go.transform.localScale;
			scale.x *= -1;
			go.transform.localScale = scale;
		}
		return go;
	}

	public static GameObject createFence (FencePlace place)
	{
		KingFenceLevelData fenceLevel = Global.instance.playerManager.getUsedFenceLevelData ();

		GameObject go = createFenceExample (place, fenceLevel);
		Unit unit = go.GetComponent<Unit> ();
		unit.charasteristics.maxHitPoints = fenceLevel.protection;
		unit.charasteristics.canBlockFlying = fenceLevel.flightProtect;
		return go;
	}

	public static GameObject spawnUnit (GameObject prefab, string faction, Vector2 pos, WavePath path)
	{
		OrientationSystem orientationSystem = States.State<BattleState>().orientationSystem;
		if (orientationSystem != null)
		{
			GameObject unitGO = UnityEngine.Object.Instantiate (prefab, pos, Quaternion.identity) as GameObject;
			unitGO.removeCloneInName ();
            Monster monster = unitGO.AddComponent<Monster> ();
			Unit unit = unitGO.GetComponent<Unit> ();
			// With no explicit path, the path nearest the spawn position is used, and the Monster
			// gets one random track from it.
			if (path == null)
			{
				path = orientationSystem.getNearestPath (pos);
			}
			// The Monster is initialised before unit.init, which receives it, and the orientation
			// system is notified last.
			monster.init (unit, path.getRandomTrack (), pos);
			unit.init (faction, monster);
			orientationSystem.unitCreated (unitGO);
			return unitGO;
		}
		return null;
	}

	/// <summary>
	/// This is an in-place Fisher–Yates shuffle. Each index i swaps with a random index in [i,
	/// Count), because the int Random.Range excludes its max. Empty or single-item lists stay
	/// unchanged.
	/// </summary>
	public static void Randomize<T>(this List<T> source)  
	{  
		for (int i = 0; i < source.Count; i++)  
		{  
			var item = source[i];  
			int newIndex = UnityEngine.Random.Range(i, source.Count);  
			source[i] = source[newIndex];  
			source[newIndex] = item;  
		}  
	}  


	public static void removeCloneInName (this GameObject go)
	{
		// Every "(Clone)" that Unity appends to instantiated names is removed.
		go.name = go.name.Replace ("(Clone)", string.Empty);
	}

	/// <summary>
	/// A component of the original's runtime type is added, and only its public fields are copied
	/// by reflection, so properties and private serialized fields are not copied. Reference-type
	/// field values end up shared between both components.
	/// </summary>
	public static T copyComponent<T>(T original, GameObject destination) where T : Component
	{
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach (System.Reflection.FieldInfo field in fields) {
			field.SetValue(copy, field.GetValue(original));
		}
		return copy as T;
	}

	/// <summary>
	/// Builds a new list in the same order by calling clone on each item. The input list is not
	/// changed.
	/// </summary>
	public static List<T> clone<T> (this List<T> list) where T : IClonable
	{
		List<T> clones = new List<T> ();
		foreach (T item in list)
		{
			clones.Add ((T)(item.clone ()));
		}
		return clones;
	}

	/// <summary>
	/// Both the _1 and _2 variant of a turret type map to the same icon.
	/// </summary>
	public static string getIconName (this Turret.Type type)
	{
		switch (type)
		{
			case Turret.Type.A01_2:
			case Turret.Type.A01_1:
				return "ip_icon_a1";
			case Turret.Type.A02_1:
			case Turret.Type.A02_2:
				return "ip_icon_a2";
			case Turret.Type.A03_2:
			case Turret.Type.A03_1:
				return "ip_icon_a3";
			case Turret.Type.A04_1:
			case Turret.Type.A04_2:
				return "ip_icon_a4";
			case Turret.Type.B01_2:
			case Turret.Type.B01_1:
				return "ip_icon_b1";
			case Turret.Type.B02_2:
			case Turret.Type.B02_1:
				return "ip_icon_b2";
			case Turret.Type.B03_2:
			case Turret.Type.B03_1:
				return "ip_icon_b3";
			case Turret.Type.B04_1:
			case Turret.Type.B04_2:
				return "ip_icon_b4";
			case Turret.Type.C01_2:
			case Turret.Type.C01_1:
				return "ip_icon_c1";
			case Turret.Type.C02_1:
			case Turret.Type.C02_2:
				return "ip_icon_c2";
			case Turret.Type.C03_1:
			case Turret.Type.C03_2:
				return "ip_icon_c3";
			case Turret.Type.C04_2:
			case Turret.Type.C04_1:
				return "ip_icon_c4";
			case Turret.Type.D01_1:
			case Turret.Type.D01_2:
				return "ip_icon_d1";
			case Turret.Type.D02_1:
			case Turret.Type.D02_2:
				return "ip_icon_d2";
			case Turret.Type.D03_2:
			case Turret.Type.D03_1:
				return "ip_icon_d3";
			case Turret.Type.D04_1:
			case Turret.Type.D04_2:
			// Any value not listed above falls back to the d4 icon as well.
			default:
				return "ip_icon_d4";
		}
	}
}
