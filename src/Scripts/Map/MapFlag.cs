/*
 * Map marker for one level id that takes its sprites from the level save and forwards presses. The
 * parameterless init locks and deactivates the flag. The other init picks the crystal icon by star
 * count. A captured flag then takes its sprite from where the last mode sits in the save's mode
 * list and draws its path at once, while an active flag shows red and animates its path.
 */
using UnityEngine;

public class MapFlag : MonoBehaviour
{
	public enum FlagState
	{
		Captured,
		Active,
		Bonus,
		Locked
	}

	public enum ResourceType
	{
		OneCrystal,
		TwoCrystal,
		ThreeCrystal
	}

	public UISprite icon;
	public UISprite flagImg;
	
	public int id;
	[SerializeField] public bool isBonus;
	public ResourceType resource;
	public FlagState currentState;
	public FlagPath path;

	private LevelSave save;
	
	public string redFlagName = "karta_flag_red";
	public string bonusFlagName = "karta_flag_oranj";
	public string normFlagName = "karta_flag_l1";
	public string hardFlagName = "karta_flag_l2";
	public string hardcoreFlagName = "karta_flag_l3";
	public string oneCrystal = "karta_flag_kr4";
	public string twoCrystal = "karta_flag_kr5";
	public string threeCrystal = "karta_flag_r6";

	public void init ()
	{
		currentState = FlagState.Locked;
		gameObject.SetActive (false);
	}

	public void init (LevelSave save_, FlagState state)
	{
		currentState = state;
		save = save_;
		// Star counts outside 1–3 leave the icon sprite unchanged.
		switch (save.getLastMode().stars)
		{
			case 1: icon.spriteName = oneCrystal; break;
			case 2: icon.spriteName = twoCrystal; break;
			case 3: icon.spriteName = threeCrystal; break;
		}
		switch (currentState)
		{
			case FlagState.Captured:
				icon.gameObject.SetActive (true);
				LevelResultSave lrs = save.getLastMode();
				// The last mode's index picks the flag sprite: 0 is normal and keeps the crystal
				// icon visible, 1 is hard, and any other index, including -1 from IndexOf, is
				// hardcore.
				switch (save.modes.IndexOf(lrs))
				{
				case 0:
					icon.gameObject.SetActive (true);
					flagImg.spriteName = normFlagName; break;
				case 1:
					icon.gameObject.SetActive (false);
					flagImg.spriteName = hardFlagName; break;
				default:
					icon.gameObject.SetActive (false);
					flagImg.spriteName = hardcoreFlagName; break;
				}
				if (path != null)
				{
					path.drawImmidiately ();
				}
				break;
			case FlagState.Active:
				flagImg.spriteName = redFlagName;
				icon.gameObject.SetActive (false);
				if (path != null)
				{
					// The path animates dot by dot, and its empty callback means nothing runs when
					// it finishes.
					path.draw (() => 
					{
					});
				}
				break;
			case FlagState.Locked:
				break;
		}
	}

	private void OnPress (bool state)
	{
		// NGUI calls OnPress with true on press-down and false on release, so a non-locked flag
		// reacts on press-down.
		if (state && currentState != FlagState.Locked)
		{
			MapState ms = States.State<MapState>();
			ms.onFlagClick(id);
		}
	}
}
