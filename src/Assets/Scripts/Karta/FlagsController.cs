/*
 * On start, every object tagged "MapFlag" is set up from the player's level save. Flags with no
 * save, a hidden save, or the bonus mark are locked and hidden. Levels whose last mode has zero
 * stars become active after a random delay. All others show as captured at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlagsController : MonoBehaviour
{
	public float delay;

	void Start ()
	{
		GameObject[] flagHolders = GameObject.FindGameObjectsWithTag ("MapFlag");
		foreach (GameObject flagHolder in flagHolders)
		{
			MapFlag flag = flagHolder.GetComponent<MapFlag> ();
			LevelSave ls = Global.instance.playerManager.findLevelSave (flag.id);
			
			if (ls == null || ls.isHidden || flag.isBonus)
			{
				flag.init ();
			}
			else
			{
				if (ls.getLastMode ().stars == 0)
				{
					StartCoroutine (setFlag (flag, ls, MapFlag.FlagState.Active));
				}
				else
				{
					flag.init (ls, MapFlag.FlagState.Captured);
				}
			}
		}
	}

	private IEnumerator setFlag (MapFlag mF, LevelSave lS, MapFlag.FlagState state)
	{
		// A random 0–1 second delay staggers the active flags, so their path animations don't all
		// start together.
		float delay = UnityEngine.Random.value;
		yield return new WaitForSeconds (delay);
		mF.init (lS, state);
	}
}
