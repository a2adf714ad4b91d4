/*
 * Main battle screen controller, reached through a static instance that Awake sets and OnDestroy
 * clears. init subscribes to BattleState's gear and turret events, which OnDestroy removes again,
 * and fills the five ant buttons. Taps that NGUI does not consume arrive at onNGUIMissclick, which
 * raycasts 2D layers to reach world GUI or units, or closes the unit info. A tap on a turret place
 * opens one of three radial menus, and a temporary fake turret previews a build or upgrade. The
 * class also routes trap button data and cooldowns, refreshes the ant inventory, counts flies for
 * looping sounds, and runs the panel slide-in tweens that unlock ant spring animations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleUI : MonoBehaviour
{
    private static BattleUI _instance = null;
	/// <summary>
	/// Logs a warning and returns null when no BattleUI has woken yet or the last one was
	/// destroyed, so callers such as DragDropAntSurface.OnDestroy must check for null.
	/// </summary>
	public static BattleUI instance
	{
		get 
		{
			if (_instance == null)
			{
				Debug.LogWarning("BattleUI instance not initialized");
				return null;
			}
			return _instance;
		}
	}

	public BattleSFXManager battleSFXManager;
	public AntsShouts antsShouts;

	public delegate void onUnitSelectedDelegate(Unit unit);
	public onUnitSelectedDelegate onUnitSelected;

	/// <summary>
	/// The speed-up toggle applies this value; turning the toggle off returns to Global's default
	/// speed.
	/// </summary>
	private const float MAX_GAME_SPEED = 2.0f;

  
	public UIProgressBar kingLives;
    public Color kingMaxHP;
    public Color kingMediumHP;
    public Color kingLowHP;

    public UILabel goldCountLabel;

    private Unit _selectedUnit;

    private TurretPlace _selectedTurretPlace;
    private GameObject _turretExample;

    public RadialMenuBuild radialMenuBuild;
    public RadialMenuUpgrade radialMenuUpgrade;
    public RadialMenuDoubleUpgrade radialMenuDoubleUpgrade;

    public TrapButton trapButton0;
    public TrapButton trapButton1;
    public TrapButton trapButton2;

	public List<AntButton> antButtons;
	public AntButton antInInventoryButton;
	public UILabel antInInventoryLabel;
	public List<DragDropAnt> antDrags;

	/// <summary>
	/// Holds the surfaces of placed turrets, kept in step by onTurretPlaced and onTurretRemoved;
	/// only these are highlighted and unlit around an ant drag. It is separate from _antSurfaces,
	/// which each DragDropAntSurface joins on Start and which drop handling searches.
	/// </summary>
	[HideInInspector]
	public List<DragDropAntSurface> antSurfaces = new List<DragDropAntSurface>();
	private List<DragDropAntSurface> _antSurfaces = new List<DragDropAntSurface>();

    public SpawnWaveButton spawnWaveButton;
    public StartBattleButton startBattleButton;

    public WaveProgressBar waveProgress;

    public UIToggle pauseToggle;

    public GameObject smallPotion;
    public GameObject bigPotion;
    public GameObject manaPotion;
    public GameObject antPotion;
    public GameObject buyAntButton;
    public GameObject emptyAntButton;

    public GameObject gearsPotion;

    public GameObject turretConstructionAnim;

    /// <summary>
    /// Set by the one-shot callback in showBattleUI when the consumables panel finishes sliding in;
    /// until then DragDropAnt snaps ant icons into place instead of springing them.
    /// </summary>
    [NonSerialized] [HideInInspector]
    public bool startAnimationEnded = false;

    public WinWindowController winWindow;

    public LoseWindowController loseWindow;

    public GameObject levelup2Prefab;
    public GameObject levelup3Prefab;

    public GameObject antInTurretPrefab;

    public TweenPosition trapsAnim;
    public TweenPosition consumablesAnim;
    public TweenPosition topAnim;

    public string soundFly01Name;
    public string soundFly02Name;

    /// <summary>
    /// Live flies of each kind; the looping sound for a kind plays while its count is above zero.
    /// </summary>
    private int fly1Count = 0;
    private int fly2Count = 0;

    public string firstWaveSoundName;
    public string lastWaveSoundName;

    public BattleTutorialGUI battleTutorial;

    public BugInfoWindow bugInfoWindow;

    public NewBagsInfoManager newBagInfo;

    public UIToggle speedupButton;

    private void Awake ()
	{
        // A second BattleUI logs an error and leaves the first one as instance; the duplicate
        // object is not destroyed.
        if (_instance != null)
		{
			Debug.LogError("Second instance of BattleUI is not allowed");
			return;
		}

		_instance = this;
	}

	public void init(int wavesCount)
	{
        // Each subscription has a matching removal in OnDestroy, so the state stops calling back
        // into a destroyed UI.
        States.State<BattleState>().onGearsChanged += onGearsChanged;
        States.State<BattleState>().onTurretPlaced += onTurretPlaced;
        States.State<BattleState>().onTurretRemoved += onTurretRemoved;

        // Requires at least five entries in antButtons; every button is emptied before updateAnts
        // assigns the free ants.
        for (int i = 0; i < 5; ++i)
        {
            antButtons[i].hideAnt();
        }
		updateAnts();

        // The wave bar is given the wave total up front, and the next-wave button stays hidden
        // until showSpawnNextWaveUI.
        waveProgress.init(wavesCount);
        spawnWaveButton.hide();
	}

	void OnDestroy()
	{
        States.State<BattleState>().onGearsChanged -= onGearsChanged;
        States.State<BattleState>().onTurretPlaced -= onTurretPlaced;
        States.State<BattleState>().onTurretRemoved -= onTurretRemoved;
		_antSurfaces = new List<DragDropAntSurface>();

		// Clearing instance lets the BattleUI of a later battle pass the duplicate check in Awake.
		_instance = null;
	}

	public void onNGUIMissclick()
	{
		Ray mouseRay = new Ray();

		// A left mouse press in this frame is handled on its own; touches are examined only when
		// there was none, and each touch that began this frame casts its own ray.
		bool handledOnMouse = false;
		if(Input.GetMouseButtonDown(0))
		{
			mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			checkMouseDown(mouseRay);
			handledOnMouse = true;
		}

		if (!handledOnMouse)
		{
			for (int i = 0; i < Input.touchCount; ++i)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					mouseRay = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					checkMouseDown(mouseRay);
				}
			}
		}
	}

	/// <summary>
	/// Drops the ray's z parts, keeping x and y of origin and direction, and casts an unbounded 2D
	/// ray masked to one layer. A hit on My3DGUI takes priority over UnitClickSurface, and
	/// onMouseDown is broadcast to the hit object and its children. A miss on both layers closes
	/// the unit info window.
	/// </summary>
	private void checkMouseDown(Ray ray) {
		int layer = LayerMask.NameToLayer("My3DGUI"); // specify in layer name which layer we want to hit with raycast
		RaycastHit2D hit;
		hit = Physics2D.Raycast(new Vector2 (ray.origin.x, ray.origin.y), new Vector2 (ray.direction.x, ray.direction.y), Mathf.Infinity, 1 << layer); // second parameter is direction we would like to shoot
		if(hit.collider != null) { // continue if we hit something
			hit.collider.gameObject.BroadcastMessage("onMouseDown", SendMessageOptions.DontRequireReceiver); // send OnMouseDown to gameobject we hit
		} else {
			layer = LayerMask.NameToLayer("UnitClickSurface"); // set new layer
			hit = Physics2D.Raycast(new Vector2 (ray.origin.x, ray.origin.y), new Vector2 (ray.direction.x, ray.direction.y), Mathf.Infinity, 1 << layer); // fire new raycast
			if(hit.collider != null) { // if we still hit something then continue
				hit.collider.gameObject.BroadcastMessage("onMouseDown", SendMessageOptions.DontRequireReceiver);//something with new layer mask
			} else {
				instance.hideUnitInfo();
			}
		}
	}

    public void onPauseClick()
    {
        // Acts only when the toggle becomes checked; unchecking it calls nothing here.
        if (UIToggle.current.value)
        {
            States.State<BattleState>().onPauseClick();
        }
    }

    public void onSpeedUpClick()
    {
        // Checked gives 2.0; unchecked falls back to Global.instance.defaultGameSpeed.
        States.State<BattleState>().setSpeed(UIToggle.current.value ? MAX_GAME_SPEED : Global.instance.defaultGameSpeed);
    }

    public void onToMapBttnClick()
    {
        States.Change<MapState>();
    }

    public void setUnitSelection(Unit unit)
    {
        // Passing the already selected unit, null included, changes nothing, so listeners are
        // notified only on a real change.
        if (_selectedUnit == unit)
        {
            return;
        }

        _selectedUnit = unit;

        if (onUnitSelected != null)
        {
            onUnitSelected(_selectedUnit);
        }
    }

    public void setKingHP(float percent)
    {
        kingLives.value = percent;

        // The sprite swap requires the foreground widget to be a UISprite.
        UISprite fg = kingLives.foregroundWidget as UISprite;

        // The bands are 0.85 and above, 0.25 up to 0.85, and below 0.25, each with its own sprite;
        // for example, 0.5 falls in the middle band and 0.2 in the lowest.
        if (percent >= 0.85)
        {
            fg.spriteName = "ifg_el_life_02";
        }
        else if (percent >= 0.25)
        {
            fg.spriteName = "ifg_el_life_04";
        }
        else
        {
            fg.spriteName = "ifg_el_life_01";
        }
    }

    public void showNewBugInfo(GameObject unit, Vector3 pos)
    {
        newBagInfo.addNew(unit, pos);
    }

    public void showUnitInfo(GameObject go)
    {
        // Any open turret menu and preview are closed before the unit card fills in.
        instance.clearTurretPlaceSelection();

        // go must carry a Unit; only its name, attack, max HP, speed and three property pictures
        // reach the window.
        Unit unit = go.GetComponent<Unit>();
        UnitCharacteristics chars = unit.charasteristics;
        string name = unit.name;
        int attack = chars.attack;
        int maxHitPoints = chars.maxHitPoints;
        int speed = chars.speed;
        BugPropertyPic picture1 = unit.propertyPic1;
        BugPropertyPic picture2 = unit.propertyPic2;
        BugPropertyPic picture3 = unit.propertyPic3;
        bugInfoWindow.init(name, attack, maxHitPoints, speed, picture1, picture2, picture3);
    }

    public void hideUnitInfo()
    {
        bugInfoWindow.deinit();
    }

	public void onHPClick()
	{
		States.State<BattleState>().onHPClick();
	}

    public void onGearsClick ()
	{
		States.State<BattleState>().onGearsClick();
	}

	public void onAntClick()
	{
		States.State<BattleState>().buyAnt();
	}

	private void updateConsumable(GameObject consumable, bool isColored, bool isGrey)
	{		
		// Requires children named colorIcon and greyIcon; colored wins over grey, and with both
		// flags false neither icon shows.
		Transform colorIcon = consumable.transform.FindChild("colorIcon");
		Transform greyIcon = consumable.transform.FindChild("greyIcon");

		colorIcon.gameObject.SetActive(isColored);
		greyIcon.gameObject.SetActive(!isColored && isGrey);
	}

	private void onTurretPlaced(Turret turret)
	{
		// Only turrets that expose an ant surface join antSurfaces; removal mirrors this, and
		// removing a surface that is not in the list does nothing.
		DragDropAntSurface antSurface = turret.getAntSurface();

		if (antSurface != null)
		{
			antSurfaces.Add(antSurface);
		}
	}

	private void onTurretRemoved(Turret turret)
	{
		DragDropAntSurface antSurface = turret.getAntSurface();

		if (antSurface != null)
		{
			antSurfaces.Remove(antSurface);
		}
	}

	public void beginDragAnt()
	{
		// Arms each placed turret's surface so that its trigger reacts to the dragged ant;
		// endDragAnt disarms them, which also clears any preview they showed.
		foreach (DragDropAntSurface surface in antSurfaces)
		{
			surface.highlight();
		}
	}

	public void endDragAnt()
	{
		foreach (DragDropAntSurface surface in antSurfaces)
		{
			surface.unlight();
		}
	}

	public void antActivated(int id)
	{
		// The id is not used; all ant buttons are rebuilt.
		updateAnts();
	}

	public void updateAnts()
	{
		var state = States.State<BattleState>();

		// Buttons 0 to 4 show ant i when the state reports it free, and an empty slot (-1)
		// otherwise.
		for (int i = 0; i < 5; ++i)
		{
			if (state.isAntFree(i))
				antButtons[i].setAnt(i);
			else
				antButtons[i].setAnt(-1);
		}
		// Ant 3 is also the inventory ant. Once it is active, the potion replaces the buy button
		// and the inventory button mirrors ant 3's free state. Before activation the potion shows
		// only if the state allows activation; otherwise the buy button shows. Both paths write
		// the mercenary count to the label.
		if (state.isActiveAnt(3))
		{
			antPotion.SetActive(true);
			buyAntButton.SetActive(false);
			if (state.isAntFree(3))
				antInInventoryButton.setAnt(3);
			else
				antInInventoryButton.setAnt(-1);
			antInInventoryLabel.text = Global.instance.playerManager.antMercenariesCount.ToString();
		}
		else
		{
			if (state.canActivateAnt(3))
			{
				antPotion.SetActive(true);
				buyAntButton.SetActive(false);
			}
			else
			{
				antPotion.SetActive(false);
				buyAntButton.SetActive(true);
			}
			antInInventoryLabel.transform.parent.gameObject.SetActive(true);
			antInInventoryLabel.text = Global.instance.playerManager.antMercenariesCount.ToString();
		}
	}

	public void setTurretPlaceSelection(TurretPlace turretPlace)
    {
        // The place's scale tween restarts on every click, including the click that closes the
        // menu.
        TweenScale ts = turretPlace.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();

        if (turretPlace.turret != null)
        {
            turretPlace.turret.bulb();
        }

        if (_selectedTurretPlace == turretPlace)
        {
            clearTurretPlaceSelection(); //Click again for close menu
        }
        else
        {
            // The old place is restored before the new one is stored, because clearing sets
            // _selectedTurretPlace to null.
            clearTurretPlaceSelection();

            _selectedTurretPlace = turretPlace;

            if (turretPlace.isFree)
            {
                //  Turret
                radialMenuBuild.show(turretPlace);
            }
            else
            {
                // A turret with a second upgrade prefab gets the double upgrade menu; any other
                // occupied place gets the single upgrade menu.
                if (turretPlace.turret.nextTurretPrefab2 == null)
                {
                    radialMenuUpgrade.show(turretPlace.turret);
                }
                else
                {
                    radialMenuDoubleUpgrade.show(turretPlace.turret);
                }
                    

                turretPlace.turret.showRadius();

				instance.antsShouts.onTurretStoneClick();
				
				
            }
        }
    }

    public void clearTurretPlaceSelection()
    {
        // Restores the old place first, then forgets it and hides all three menus, whichever of
        // them was open.
        clearTurretPlaceSelection(_selectedTurretPlace);

        _selectedTurretPlace = null;
   
        radialMenuBuild.hide();
        radialMenuUpgrade.hide();
        radialMenuDoubleUpgrade.hide();
    }

    public void clearTurretPlaceSelection(TurretPlace place)
    {
        // For a null or free place, the turret restore is skipped, but the preview is still
        // destroyed below.
        if (place != null && !place.isFree)
        {
            Turret tb = place.turret;
            // Undoes showTurretExample: the real turret returns to full opacity, and its view gets
            // back the turret's own radii, which the preview may have replaced.
            tb.setAlpha(1.0f);

            TurretView tv = tb.GetComponentInChildren<TurretView>();
            if (tv == null)
            {
                Debug.LogError("Invalid turret view!");
            }
            else
            {
                tv.setRadius(tb.chars.stats.maxRadius, tb.chars.stats.minRadius);
            }

            place.turret.hideRadius();
        }

        hideTurretExample();
    }

    public void showTurretExample(GameObject template)
    {
        showTurretExample(template, _selectedTurretPlace);
    }

    public void showTurretExample(GameObject template, TurretPlace place)
    {
        // At most one preview exists; the previous one is destroyed first.
        hideTurretExample();

        // Without a place there is nothing to preview against, so only a log line is written.
        if (place == null)
        {
            Debug.Log("Click through unit");
            return;
        }

        TurretView tbv = null;
        TurretChars tbc = null;

        // The preview is a real Turret, initialised on the place and flagged fake.
        _turretExample = Instantiate(template) as GameObject;
        Turret tb = _turretExample.GetComponent<Turret>();
        tb.init("Hero", place);
        tb.isFake = true;
        tbc = _turretExample.GetComponent<TurretChars>();

        // On an empty place, the preview is half transparent and its own view shows the range. On
        // an occupied place, the preview is drawn at 0.85, the existing turret fades to 0.25, and
        // the existing turret's view takes the preview's radii.
        if (place.turret == null)
        {
            tb.setAlpha(0.5f);
            tbv = _turretExample.GetComponentInChildren<TurretView>();
            if (tbv == null)
            {
                Debug.LogError("Invalid turret view : " + _turretExample.name);
            }
        }
        else
        {

            tb.setAlpha(0.85f);

            place.turret.setAlpha(0.25f);

            tbv = place.turret.GetComponentInChildren<TurretView>();
            if (tbv == null)
            {
                Debug.LogError("Invalid turret view : " + place.turret.name);
            }
        }

        if (tbv != null)
        {
            tbv.bulb();
            tbv.setRadius(tbc.stats.maxRadius, tbc.stats.minRadius);
            tbv.showRadius();
        }

        tb.hideRadius();
    }

    public void hideTurretExample()
    {
        if (_turretExample != null)
        {
            Destroy(_turretExample);
        }
    }

	public void registerAntSurface(DragDropAntSurface surface)
	{
		// Every DragDropAntSurface adds itself here on Start and leaves on destroy. getAntSurfaces
		// returns this same list object, and DragDropAnt searches it when an ant is dropped.
		_antSurfaces.Add(surface);
	}
	
	public void unregisterAntSurface(DragDropAntSurface surface)
	{
		_antSurfaces.Remove(surface);
	}

	public List<DragDropAntSurface> getAntSurfaces()
	{
		return _antSurfaces;
	}

    public void setTrapData(int id, TrapLevelData td)
    {
        // Ids 0 to 2 map to the three trap buttons; any other id is ignored.
        switch (id)
        {
            case 0:
                trapButton0.setData(td);
                break;
            case 1:
                trapButton1.setData(td);
                break;
            case 2:
                trapButton2.setData(td);
                break;
        }
    }

    public void startTrapCooldown(TrapLevelData trapData)
    {

        // Buttons are matched by their current data, and only the first match starts its cooldown.
        if (trapButton0.data == trapData)
        {
            trapButton0.startCooldown();
        }
        else if (trapButton1.data == trapData)
        {
            trapButton1.startCooldown();
        }
        else if (trapButton2.data == trapData)
        {
            trapButton2.startCooldown();
        }
    }

    public void speedUpTrapsCooldown(float seconds)
    {
        // All three cooldowns shrink by the same number of seconds.
        trapButton0.speedUpCooldown(seconds);
        trapButton1.speedUpCooldown(seconds);
        trapButton2.speedUpCooldown(seconds);
    }

    void onGearsChanged()
    {
        // The gold label must carry a CounterAnimator, which animates toward the state's current
        // gear count.
        goldCountLabel.GetComponent<CounterAnimator>().play(States.State<BattleState>().gears);
    }

    public void playSound(AudioClip sound)
	{
        // A missing clip is skipped without playing anything.
        if (sound == null)
        {
            return;
        }

        Global.instance.soundManager.playSound(sound);
	}

    public void fly1Spawned()
    {
        // Only the first fly of this kind starts the looping sound on channel 10; later spawns
        // only count. For example, spawn, spawn, kill leaves a count of 1 with the loop still
        // playing, and the next kill reaches 0 and stops channel 10.
        fly1Count++;
        if (fly1Count == 1)
        {
            AudioClip sfx = Global.instance.resourcesCache.loadAudioClip(soundFly01Name, AssetBundleType.music_common, false);
            Global.instance.soundManager.playSoundOnChannel(10, sfx, true);
        }
    }

    public void fly2Spawned()
    {
        // Counts the same way as fly1Spawned, but on channel 11.
        fly2Count++;
        if (fly2Count == 1)
        {
            AudioClip sfx = Global.instance.resourcesCache.loadAudioClip(soundFly02Name, AssetBundleType.music_common, false);
            Global.instance.soundManager.playSoundOnChannel(11, sfx, true);
        }
    }

    public void fly1Killed()
    {
        fly1Count--;
        if (fly1Count == 0)
        {
            Global.instance.soundManager.stopSoundOnChannel(10);
        }
    }

    public void fly2Killed()
    {
        fly2Count--;
        if (fly2Count == 0)
        {
            Global.instance.soundManager.stopSoundOnChannel(11);
        }
    }

    public AudioClip firstWaveSound
    {
        get
        {
            // Loaded through the resources cache on every read; the clip is not stored in a field.
            return Global.instance.resourcesCache.loadAudioClip(firstWaveSoundName, AssetBundleType.music_common, false);
        }
    }

    public AudioClip lastWaveSound
    {
        get
        {
            return Global.instance.resourcesCache.loadAudioClip(lastWaveSoundName, AssetBundleType.music_common, false);
        }
    }

    public void showSpawnNextWaveUI()
    {
        spawnWaveButton.show();
    }

    public void showStartBattleUI()
    {
        // Shows the start button and slides the trap and consumable panels in.
        startBattleButton.show();
        showBattleUI();
    }

    public void showBattleUI()
    {
        trapsAnim.PlayForward();
        // Passing true registers the callback as one-shot, so each call adds a fresh callback that
        // fires once, when the consumables tween finishes.
        EventDelegate.Callback callback = delegate()
        {
            startAnimationEnded = true;
        };
        EventDelegate.Add(consumablesAnim.onFinished, callback, true);
        consumablesAnim.PlayForward();
    }

    public void hideBattleUI()
    {
        // Turret menus and unit info are closed before the panels slide away.
        BattleUI.instance.clearTurretPlaceSelection();
        BattleUI.instance.hideUnitInfo();

        // With ignoreTimeScale set, both reverse slides run on real time, unaffected by
        // Time.timeScale.
        trapsAnim.ignoreTimeScale = true;
        trapsAnim.PlayReverse();
        consumablesAnim.ignoreTimeScale = true;
        consumablesAnim.PlayReverse();
    }

    public void waveSpawned(int _currentWave, float duration)
    {
        waveProgress.startWave(_currentWave, duration);
    }
}
