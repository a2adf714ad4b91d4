/*
 * Icon for one KingSkill. It uses the texture's name as the sprite and shows the level sign only
 * when unlocked. init must run before any setter, because every redraw reads data.icon.
 */
using UnityEngine;

public class KingSkillProgressIcon : MonoBehaviour
{
    public UISprite icon;
    public GameObject useSign;
    public GameObject lvlSign;
	
	private KingSkill _data;
	private bool _unlocked;
	private int _level;
	
	public void init(KingSkill data_, bool unlocked_, int lvl) {
		_data = data_;
		_unlocked = unlocked_;
		_level = lvl;
		setView();
	}

	public void setUsed(bool state) {
		setView();
	}
	
	public void setUnlocked(bool state) {
		_unlocked = state;
		setView();
	}
	
	public KingSkill data {
		get {
			return _data;
		}
	}
	
	public int level {
		get {
			return _level;
		}
	}
	
	public bool unlocked {
		get {
			return _unlocked;
		}
		set {
			_unlocked = value;
			setView ();
		}
	}
	
	private void setView() {
		icon.spriteName = data.icon.name;
		lvlSign.SetActive(_unlocked);
	}
}
