/*
 * Per-level configuration on a scene object: wave paths, allowed turrets, starting gears, rewards,
 * ant limit and difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelSettings : MonoBehaviour 
{
	public List<WavePath> paths;
	public List<Turret.Type> allowedTurrets;
	public List<Turret.Type> turretTutorials;
	public int startGears = 100;
	public int rewardGold = 100;
	public int rewardCrystals = 1;
	public int allowedAnts = 3;
	public float difficulty = 1f;
	public List<float> difficultyLevels = new List<float>();
	public List<int> rewardsGold = new List<int>();

	public List<string> trapsForTesting;
	
	void Start () 	
	{
	
	}
	
	void Update () 	
	{
	
	}
	
	public bool isTurretAllowed(Turret.Type type)
	{
		// Searches the list one by one and treats any turret type listed as allowed.
		return (this.allowedTurrets.IndexOf(type) != -1);
	}
	
	/// <summary>
	/// Scales difficulty by the entry for mode, or returns the plain value when mode is past the
	/// list. With difficulty 1.2 and levels [1, 1.5], mode 1 gives 1.8 and mode 2 gives 1.2.
	/// </summary>
	public float totalDifficulty(int mode)
	{
		if(mode >= difficultyLevels.Count)
			return difficulty;
		else
			return difficulty  * difficultyLevels[mode];
	}
}
