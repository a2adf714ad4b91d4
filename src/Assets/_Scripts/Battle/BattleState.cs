using System.Collections.Generic;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BattleState : BattleBaseState {

    public BattleState.onGearsChangedDelegate onGearsChanged;
    public BattleState.onTurretPlacedDelegate onTurretPlaced;
    public BattleState.onTurretSoldDelegate onTurretRemoved;


    [UnityEngine.HideInInspector]
    int _levelToLoad = 1;
    [UnityEngine.HideInInspector]
    public int difficultyLevel = 0; //0 - normal,1 - hard, 2 - veteran
    float _gameSpeed = 1F;
    [UnityEngine.HideInInspector]
    public TrapsWall trapsWall = null;

    [System.NonSerialized]
    [UnityEngine.HideInInspector]
    public bool isTestingMode = false;

    public BattleAchievementsInfo achievementsInfo;

    List<Turret> antTurrets = new List<Turret>();
    int _antsToUse = 1;

    int _gears = 0;

    LevelMap currentLevel;
    King king;
    public int stars;

    int maxFences = 0;
    int killedFences = 0;

    public int freeAnts = 0;
    bool _antUsed = false;

    bool _HPPotionBought = false;

    bool _battleStarted = false;

    float _totalLevelTime;

	private OrientationSystem _orientationSystem = null;

    public int levelToLoad
    {
        get { return _levelToLoad; }
        set
        {
            _levelToLoad = value;
            
            AssetBundleType levelsBundle = AssetBundleType.levels1;
            if(_levelToLoad > 10 && _levelToLoad <= 20)
            {
                levelsBundle = AssetBundleType.levels2;
            }
            else if(_levelToLoad > 20)
            {
                levelsBundle = AssetBundleType.levels3;
            }
            
            int index = Array.IndexOf<AssetBundleType>(neededBundles, AssetBundleType.levels1);
            
            if (index == -1)
            {
                index = Array.IndexOf<AssetBundleType>(neededBundles, AssetBundleType.levels2);
            }
            if(index == -1)
            {
                index = Array.IndexOf<AssetBundleType>(neededBundles, AssetBundleType.levels3);
            }
            
            if(index == -1)
            {
                UnityEngine.Debug.LogError("Can not find any level bundle in BattleState");
            }
            else
            {
                neededBundles[index] = levelsBundle;
            }
            
            AssetBundleType musicBundle = AssetBundleType.undefined;
            if(_levelToLoad > 10 && _levelToLoad <= 20)
            {
                musicBundle = AssetBundleType.music2;
            }
            else if(_levelToLoad > 20)
            {
                musicBundle = AssetBundleType.music3;
            }
            
            index = Array.IndexOf<AssetBundleType>(neededBundles, AssetBundleType.undefined);
            if(index == -1)
            {
                index = Array.IndexOf<AssetBundleType>(neededBundles, AssetBundleType.music2);
            }
            if(index == -1)
            {
                index = Array.IndexOf<AssetBundleType>(neededBundles, AssetBundleType.music3);
            }
            
            if(index == -1)
            {
                UnityEngine.Debug.LogError("Can not find any music bundle in BattleState");
            }
            else
            {
                neededBundles[index] = musicBundle;
            }
        }
    }

    public OrientationSystem orientationSystem
    {
        get
        {
            if ( States.Current == this )
            {
                return _orientationSystem;
            }
            return null;
        }
    }

    public override void OnEntered()
    {
        base.OnEntered();

        currentLevel = UnityEngine.GameObject.FindGameObjectWithTag("LevelMap").GetComponent<LevelMap>();

		if( _orientationSystem == null )
			_orientationSystem = new OrientationSystem();
		orientationSystem.init(currentLevel.settings.paths);

        currentLevel.init(difficultyLevel);
        
        stars = 3;
        maxFences = 0;
        killedFences = 0;

        freeAnts = currentLevel.settings.allowedAnts;
        _gameSpeed = Global.instance.defaultGameSpeed;

        _totalLevelTime = 0;

        achievementsInfo = new BattleAchievementsInfo();

        if(Global.instance.playerManager.antMercenariesCount > 0)
        {
            _antsToUse = 1;
        }
        else
        {
            _antsToUse = 0;
        }
        _antUsed = false;

        _HPPotionBought = false;

        _battleStarted = false;

        BattleUI.instance.init(currentLevel.wavesCount);

        //change start gears
        setGears(currentLevel.settings.startGears);
        
        int buyCount = Global.instance.playerManager.gearsBagBought(levelToLoad, difficultyLevel);
        if(buyCount > 0)
        {
            changeGears(1000 * buyCount);
        }
        
        if(isTestingMode)
        {
      		List<string> arr = currentLevel.settings.trapsForTesting;
            string id0 = (arr.Count>0)?arr[0]:null;
            string id1 = (arr.Count>1)?arr[1]:null;
            string id2 = (arr.Count>2)?arr[2]:null;
                        
            BattleUI.instance.setTrapData(0, Global.instance.findTrapLevelData(id0));
            BattleUI.instance.setTrapData(1, Global.instance.findTrapLevelData(id1));
            BattleUI.instance.setTrapData(2, Global.instance.findTrapLevelData(id2));
        }
        else
        {
            BattleUI.instance.setTrapData(0, Global.instance.findTrapLevelData(Global.instance.playerManager.getTrapsInventory()[0]));
            BattleUI.instance.setTrapData(1, Global.instance.findTrapLevelData(Global.instance.playerManager.getTrapsInventory()[1]));
            BattleUI.instance.setTrapData(2, Global.instance.findTrapLevelData(Global.instance.playerManager.getTrapsInventory()[2]));
        }
        trapsWall = currentLevel.trapsWall;

        foreach(TurretPlace tp in currentLevel.turretPlaces)
        {
            if(tp.turretInitPrefab != null)
            {
                createTurret(tp, tp.turretInitPrefab, true);
            }
        }

        king = createKing(currentLevel.kingPlace);
        king.charasteristics.onChangeHitPoints += onKingDamaged;
        KingAI kAI = king.gameObject.AddComponent<KingAI>();
        kAI.init(king);
        king.init("Hero", kAI);
        
        BattleUI.instance.setKingHP(1F);
		orientationSystem.unitCreated( king.gameObject );

        foreach(FencePlace fp in currentLevel.fencePlaces)
        {
            Unit fence = createFence(fp);
            fence.onKilled += onFenceKilled;
            Guardian guardian = fence.gameObject.AddComponent<Guardian>();
            guardian.init(fence);
            fence.init("Hero", guardian);
			orientationSystem.unitCreated( fence.gameObject );
        }

        setAdditionalLoadingComplete();

        MixpanelHelper.progressionStart(levelToLoad, difficultyLevel*1000+levelToLoad, 0);
    }

    public override void OnFullyLoaded()
    {
        if(difficultyLevel == 0)
        {
            DialogData dd = Global.instance.findDialog(DialogData.DialogTime.BeginBattle, levelToLoad);
            if(dd == null)
            {
                startGame();
            }
            else
            {
                PDialogState ps = States.State<PDialogState>();
                ps.onSkip = delegate(){
                    States.Pop();
                    startGame();
                };
                ps.dialogData = dd;
                States.Push<PDialogState>();
            }
        }
        else
        {
            startGame();
        }
    }

    public override void OnExit()
    {
        pause(false);

		orientationSystem.deinit();
		_orientationSystem = null;
        
        Global. instance.soundManager.stopSoundOnChannel( 10 );
        Global. instance.soundManager.stopSoundOnChannel( 11 );
        Global. instance.soundManager.stopSoundOnChannel( 12 );        

        onGearsChanged = null;
        onTurretPlaced = null;
        onTurretRemoved = null;
        antTurrets = new List<Turret>();

        currentLevel = null;
        trapsWall = null;
        king = null;

        base.OnExit();
    }

    public override void OnPaused()
    {
        base.OnPaused();

        pause(true);
    }

    public override void OnResume()
    {
        base.OnResume();

        pause(false);
    }

    public override void OnUpdate ()
    {
        _totalLevelTime += UnityEngine.Time.deltaTime;
    }

    public void onPauseClick()
    {
        States.Push<PPauseState>();
    }

#if UNITY_ANDROID
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus == true && States.Current == this && isBattleStarted() == true)
        {
            onPauseClick();
        }
    }
#endif
    
    //count of killed fences
    void onFenceKilled(UnityEngine.GameObject f)
    {
        killedFences++;
        checkStars();
        Unit unit = f.GetComponent<Unit>();
        unit.onKilled -= onFenceKilled;

        BattleUI. instance. antsShouts. onFenceCrashed();
    }

    void onKingDamaged(UnityEngine.GameObject owner, int newValue)
    {
        checkStars();
    }

    void checkStars()
    {
        if (king != null)
        {
            int stars1 = 3;
            int stars2 = 3;

            if (maxFences > 1 && killedFences >= UnityEngine.Mathf.CeilToInt(maxFences/2F))
                stars1 = 2;

            float healthPercent = (float)king.charasteristics.hitPoints / (float)king.charasteristics.maxHitPoints;

            if (healthPercent < 0.25F)
                stars2 = 1;
            else if (healthPercent < 0.85F)
                stars2 = 2;

            stars = UnityEngine.Mathf.Min(stars1, stars2);
        }
        else
        {
            UnityEngine.Debug.LogError("Cannot check stars. Curret state is : " + States.Current.ToString());
        }
    }

    public void onNewBug(UnityEngine.GameObject bug)
    {
        BattleUI.instance.showNewBugInfo(bug, bug.transform.position);
    }

    public void startGame()
    {
        if(difficultyLevel == 0 && Global.instance.playerManager.tutorial.tutorIsActive == true)
        {
            BattleUI.instance.battleTutorial.onStartBattle(levelToLoad, difficultyLevel, currentLevel.settings.turretTutorials);
        }
        pause(false);

        BattleUI.instance.showStartBattleUI();
    }

    public bool isBattleStarted()
    {
        return _battleStarted;
    }

    public void onNextWaveClicked(float lastTimePercent)
    {
        _battleStarted = true;
        
        if(lastTimePercent > 0)
        {
            int bonus = (int)(Global.instance.maxGearsForPrespawn * lastTimePercent);
            changeGears(bonus);
            earnGears(bonus);
            
            BattleUI.instance.battleSFXManager.showNextWaveBonus(bonus);
        }
        
        if(lastTimePercent > 0)
        {
            achievementsInfo.wavesCalledEarlier ++;
            AchievementsManager.waveCalledEarly(achievementsInfo.wavesCalledEarlier, 
                                                currentLevel.wavesCount - 1,
                                                lastTimePercent*Global.instance.pauseBetweenWaves);
        }
        currentLevel.spawnNextWave();

        if(difficultyLevel == 0 && Global.instance.playerManager.tutorial.tutorIsActive == true)
        {
            BattleUI.instance.battleTutorial.onWaveStarted();
        }

        BattleUI. instance. antsShouts. onWaveStarted();
    }

    public void onWaveEnded()
    {
        BattleUI.instance.showSpawnNextWaveUI();
        if(difficultyLevel == 0 && Global.instance.playerManager.tutorial.tutorIsActive == true)
        {
            BattleUI.instance.battleTutorial.onNextWaveShown();
        }
    }
    
    King createKing(KingPlace place)
    {
        KingSwordLevelData swordData = Global.instance.playerManager.getUsedSwordLevelData();
        
        UnityEngine.GameObject kingItem = Utils.createKing(place);
        King king = kingItem.GetComponent<King>();
        king.charasteristics.attack = swordData.damage;
        king.setMeleeRadiusInPixels(swordData.radius);
        MeleeAttackSkill kingAttack = kingItem.GetComponent<MeleeAttackSkill>();
        kingAttack.cooldown = swordData.cooldown;
        
        kingItem.GetComponent<King>().onKilled += onKingKilled;
        UnityEngine.Object.Destroy(place.gameObject);
        return kingItem.GetComponent<King>();
    }

    void onKingKilled(UnityEngine.GameObject king_)
    {
        BattleUI.instance.speedupButton.value = false;
        BattleUI.instance.hideBattleUI();
        MixpanelHelper.progressionFail(levelToLoad, difficultyLevel*1000+levelToLoad, currentLevel.currentWaveID);
        showHPWindow();
    }

    Unit createFence(FencePlace place)
    {
        maxFences ++;
        
        UnityEngine.GameObject fenceItem = Utils.createFence(place);
        UnityEngine.Object.Destroy(place.gameObject);
        return fenceItem.GetComponent<Unit>();
    }

    void restart()
    {
        
    }

    public void pause(bool pause_)
    {
        if (pause_ == true)
        {
            _gameSpeed = UnityEngine.Time.timeScale;
            setSpeed(0);
        }
        else
        {
            BattleUI.instance.pauseToggle.value = false;
            setSpeed(_gameSpeed);
        }

    }

    public void setSpeed(float speed)
    {
        UnityEngine.Time.timeScale = speed;
    }

    public void win()
    {
        BattleUI.instance.hideBattleUI();

        int rewardGold = Global.instance.playerManager.getLevelReward(levelToLoad, stars, difficultyLevel);

        if(difficultyLevel != 0)
        {
            stars = 1;
        }
		
		MixpanelHelper.progressionWin(levelToLoad, difficultyLevel*1000+levelToLoad, currentLevel.currentWaveID);
        MixpanelHelper.completeLevel(difficultyLevel*1000+levelToLoad, _totalLevelTime,Global.instance.playerManager.playerLevel);
        if(achievementsInfo.onlyAnts == true)
        {
            AchievementsManager.levelCompletedUsingOnlyAnts();
        }
        AchievementsManager.turretDealDamageDispatch();
        AchievementsManager.enemyKilledDispatch();
        AchievementsManager.earnGearsDispatch();
        AchievementsManager.win((float)king.charasteristics.hitPoints / (float)king.charasteristics.maxHitPoints);
        
        if(difficultyLevel == 0)
        {
            LevelSave ls = Global.instance.playerManager.findLevelSave(levelToLoad);

            DialogData dd = Global.instance.findDialog(DialogData.DialogTime.AfterBattle, levelToLoad);
            if(dd != null)
            {
                PDialogState ps = States.State<PDialogState>();
                ps.onSkip = delegate(){
                    States.Pop();
                };
                ps.dialogData = dd;
                MapState ms = States.State<MapState>();
                ms.popupOnEnter = ps;
            }
        }

        Global.instance.playerManager.completeLevel(levelToLoad, difficultyLevel, stars, rewardGold);

        foreach(TrapData td in Global.instance.trapsDB)
        {
            if(td.usableFromLevel == levelToLoad)
            {
                if(Global.instance.playerManager.unlockTrap(td.type) == true)
                {
                    PNewTrapState nts = States.State<PNewTrapState>();
                    nts.trapData = td;
                    MapState ms = States.State<MapState>();
                    ms.popupOnEnter = nts;
                }
            }
        }

        PBattleWinState wState = States.State<PBattleWinState>();
        wState.stars = stars;
        wState.completedLevel = levelToLoad;
        wState.difficultyLevel = difficultyLevel;
        wState.rewardGold = rewardGold;

        if(difficultyLevel == 0)
        {
            DialogData dd = Global.instance.findDialog(DialogData.DialogTime.EndBattle, levelToLoad);
            if(dd == null)
            {
                _win();
            }
            else
            {
                PDialogState ps = States.State<PDialogState>();
                ps.onSkip = delegate(){
                    States.Pop();
                    _win();
                };
                ps.dialogData = dd;
                States.Push<PDialogState>();
            }
        }
        else
        {
            _win();
        }
    }

    void _win()
    {
        PBattleLoseState loseState = States.State<PBattleLoseState>();
        loseState.level = 0;

        States.Push<PBattleWinState>();
    }

    public void lose()
    {
        king.onKilled -= onKingKilled;
        BattleUI.instance.hideBattleUI();

        stars = 0;

        MixpanelHelper.deathLevel(difficultyLevel*1000+levelToLoad, _totalLevelTime, Global.instance.playerManager.playerLevel,true,currentLevel.currentWaveID);

        PBattleLoseState bls = States.State<PBattleLoseState>();
        bls.level = levelToLoad;

        States.Push<PBattleLoseState>();
    }

    void OnGUI()
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            if (UnityEngine.GUILayout.Button("Lose", new UnityEngine.GUILayoutOption[0]))
            {
                lose();
            }
            if (UnityEngine.GUILayout.Button("Win", new UnityEngine.GUILayoutOption[0]))
            {
                win();
            }
        }
    }

    public bool canBuyHPPotion()
    {
        return true;
    }

    void billingCallback()
    {
        PBattleBuyState buyState = States.State<PBattleBuyState>();
        
        if(buyState.isBigPotionPurchase == true)
        {
            if(king.isDead() == true)
            {
                king.resurrect();
            }
            king.heal(UnityEngine.Mathf.CeilToInt((float)king.charasteristics.maxHitPoints));
            king.useMagic();
            _HPPotionBought = true;
        }
        else if(buyState.isGearsBagPurchase == true)
        {
            changeGears(1000);
            earnGears(1000);
            Global.instance.playerManager.buyGears(levelToLoad, difficultyLevel);
        }
        else if(buyState.isAntPurchase == true)
        {
            _antsToUse ++;
            BattleUI.instance.updateAnts();
        }
        else
        {
            _antsToUse ++;
            BattleUI.instance.updateAnts();
        }
    }

    public void onHPClick()
    {
        if(canBuyHPPotion() == true)
        {
            PBattleBuyState buyState = States.State<PBattleBuyState>();
            buyState.isBigPotionPurchase = true;
            buyState.callback = billingCallback;
            
            States.Push<PBattleBuyState>();
            
        }
    }

    public void showHPWindow()
    {
        if(canBuyHPPotion() == true)
        {
            MixpanelHelper.deathLevel(difficultyLevel*1000+levelToLoad, _totalLevelTime, Global.instance.playerManager.playerLevel,false,currentLevel.currentWaveID);
            PBeforeFailState bfState = States.State<PBeforeFailState>();
            bfState.callback = delegate(){
                if(king.isDead() == true)
                {
                    king.resurrect();
                }
                king.heal(UnityEngine.Mathf.CeilToInt((float)king.charasteristics.maxHitPoints));
                king.useMagic();
                _HPPotionBought = true;
                BattleUI.instance.showBattleUI();
            };
            States.Push<PBeforeFailState>();   
        }
    }

    public bool canBuyGearsBag()
    {
        return true;
    }

    public void onGearsClick()
    {
        if (canBuyGearsBag() == true)
        {
            PBattleBuyState buyState = States.State<PBattleBuyState>();
            buyState.isGearsBagPurchase = true;
            buyState.callback = billingCallback;
            
            States.Push<PBattleBuyState>();
        }
    }

    public bool isActiveAnt(int antId)
    {
        return (antId < freeAnts) || ((antId == 3) && _antUsed);
    }

    public bool canActivateAnt(int antId)
    {
        if(antId == 3 && _antsToUse > 0 && _antUsed == false)
        {
            return true;
        }
        return false;
    }

    public void buyAnt()
    {
        PBattleBuyState buyState = States.State<PBattleBuyState>();
        buyState.isAntPurchase = true;
        buyState.callback = billingCallback;
        
        States.Push<PBattleBuyState>();
    }
    
    void activateAnt(DragDropAntSurface surf, int antId_)
    {
        if (antId_ < 3 || _antsToUse <= 0)
            return;

        _antsToUse--;
        _antUsed = true;
        Global.instance.playerManager.useAntMercenary();

        placeAnt(surf, antId_);

        BattleUI.instance.antActivated(antId_);
    }

    public void placeAnt(DragDropAntSurface surf, int antId)
    {
        if (isActiveAnt(antId) == false)
        {
            activateAnt(surf, antId);
        }
        else
        {
            Turret tt = antTurrets.Find(delegate(Turret t) { return t.antId == antId; } );

            bool ant = false;
            if(tt != null)
            {
                ant = true;
            }
            AchievementsManager.putAntInTurret(ant);

            resetAnt(antId);

            TurretPlace tp = surf.turret.getTurretPlace();
            Turret newTurret = createTurret(tp, surf.turret.alterTurretPrefab, true);
            newTurret.antId = antId;
            antTurrets.Add(newTurret);
            BattleUI.instance.updateAnts();
            BattleUI.instance.clearTurretPlaceSelection();
        }
    }

    public void resetAnt(int antId)
    {
        Turret t = antTurrets.Find(delegate(Turret turret) { return turret.antId == antId; } );
        if (t != null)
        {
            antTurrets.Remove(t);

            BattleUI.instance.clearTurretPlaceSelection();
            
            TurretPlace tp = t.getTurretPlace();
            createTurret(tp, t.alterTurretPrefab, true);
        }
    }

    public bool isAntFree(int antId)
    {
        if (isActiveAnt(antId) == false)
        {
            return false;
        }

        Turret t = antTurrets.Find(delegate(Turret turret) { return turret.antId == antId; } );
        return (t == null);
    }  

    public bool turretAllowed(Turret.Type t)
    {
        return currentLevel.settings.isTurretAllowed(t) || currentLevel.settings.isTurretAllowed(t.getAlterTurret());
    }

    public Turret buildTurret(TurretPlace place, UnityEngine.GameObject template)
    {
        return createTurret(place, template, false);
    }

    public Turret createTurret(TurretPlace place, UnityEngine.GameObject template, bool forFree)
    {
        UnityEngine.GameObject o = 
            (UnityEngine.Object.Instantiate(BattleUI.instance.turretConstructionAnim, place.turretCenter.transform.position + new UnityEngine.Vector3(0, 0, -0.001F), UnityEngine.Quaternion.identity)) as UnityEngine.GameObject;

        int antId = -1;
        int currentSummCost = 0;
        if(place.turret != null)
        {
            if(place.turret.thereAnt == true)
            {
                antId = place.turret.antId;
            }
            
            currentSummCost = place.turret._turretSummaryCost;
            removeTurret(place, false);
        }

        UnityEngine.GameObject go = (UnityEngine.Object.Instantiate(template)) as UnityEngine.GameObject;
        go.SetActive(false);
        Turret turret = go.GetComponent<Turret>();
        place.turret = turret;
        turret.init("Hero", place);

        if (forFree == false)
        {
            TurretChars tc = go.GetComponent<TurretChars>();
            currentSummCost += tc.getBuyCost();
            changeGears(-tc.getBuyCost());
        }
        turret._turretSummaryCost = currentSummCost;

        if(onTurretPlaced != null)
        {
            onTurretPlaced(turret);
        }

        TurretConstruction builtAnim = o.GetComponent<TurretConstruction>();
        
        if(antId != -1 && turret.thereAnt == true)
        {
            turret.antId = antId;
            antTurrets.Add(turret);
            BattleUI.instance.updateAnts();
        }

        int level = turret.level;
        if(level > 1)
        {
            builtAnim.onBuilt += delegate()
            {
                UnityEngine.GameObject levelupAnim = null;
                if (level == 2)
                {
                    levelupAnim = (UnityEngine.Object.Instantiate(BattleUI.instance.levelup2Prefab)) as UnityEngine.GameObject;
                    BattleUI. instance. antsShouts. onTurretBUpgrade();
                }
                else if (level == 3)
                {
                    levelupAnim = (UnityEngine.Object.Instantiate(BattleUI.instance.levelup3Prefab)) as UnityEngine.GameObject;
                    BattleUI. instance. antsShouts. onTurretCDUpgrade();
                }
                    
                if (levelupAnim != null)
                {
                    levelupAnim.transform.position = BaseGameSettings.gamePositionInFront(place.turretCenter.transform.position) + new UnityEngine.Vector3(0, 0, -0.001F);
                }
            };
        }
        
        builtAnim.onBuilt += delegate()
        {
            go.SetActive(true);
			BattleState bs_ = States.State<BattleState>(); // ~_~ hack-hack ~_~ to get into orientationSystem :( ...
			OrientationSystem _os_ = bs_.orientationSystem;
			if( _os_ != null )
				_os_.turretCreated( go );
            if(difficultyLevel == 0 && Global.instance.playerManager.tutorial.tutorIsActive == true)
            {
                BattleUI.instance.battleTutorial.onTurretBuilt(place);
            }
        };

        bool hasNewSpec = false;
        if (turret.level == 3)
        {
            hasNewSpec = Global.instance.playerManager.achievementsProgress.addSpec(turret.type);
        }
        AchievementsManager.buildTurret(currentLevel.getTotalTurrets(), currentLevel.getTotalStones(), turret.level, hasNewSpec, currentLevel.getTopLevelTurrets());

        return turret;
    }

    public void sellTurret(Turret turret)
    {
        int sumCost = turret.sellCost;

        changeGears(sumCost);
        BattleUI.instance.battleSFXManager.playGearsTrailFX(turret.transform, sumCost);
        removeTurret(turret.getTurretPlace(), true);

        achievementsInfo.soldTurrets++;

        AchievementsManager.sellTurret(achievementsInfo.soldTurrets);

        BattleUI. instance. antsShouts. onTurretRemove();
    }

    public void destroyTurret(TurretPlace place)
    {
        removeTurret(place, true);
    }

    public void removeTurret(TurretPlace place, bool showAnim)
    {
        Turret tt = place.turret;
        place.turret = null;

        Action cachedFunc = delegate()
        {
            if (tt != null)
            {
                if (tt.thereAnt == true)
                {
                    antTurrets.Remove(tt);
                    BattleUI.instance.updateAnts();
                }

                if(onTurretRemoved != null)
                {
                    onTurretRemoved(tt);
                }

                tt.destroy();
            }
        };

        if(showAnim)
        {
            UnityEngine.GameObject o = 
            (UnityEngine.Object.Instantiate(BattleUI.instance.turretConstructionAnim, place.turretCenter.transform.position + new UnityEngine.Vector3(0, 0, -0.001F), UnityEngine.Quaternion.identity)) as UnityEngine.GameObject;
            TurretConstruction builtAnim = o.GetComponent<TurretConstruction>();
            builtAnim.onBuilt += cachedFunc;
        }
        else
        {
            cachedFunc();
        }
    }

    public void registerDestroyablePlace(TurretPlaceDestroyable place)
    {
        if (_orientationSystem == null)
        {
            _orientationSystem = new OrientationSystem();
        }

        _orientationSystem.registerDestroyablePlace(place);
    }

    public void placeTrap(TrapLevelData trapData, UnityEngine.Vector3 p)
    {
        UnityEngine.GameObject go = (UnityEngine.Object.Instantiate(trapData.prefab)) as UnityEngine.GameObject;
        go.transform.position = BaseGameSettings.gamePosition(p);
        
        BattleUI.instance.startTrapCooldown(trapData);
        
        Trap trap = go.GetComponent<Trap>();
        trap.init("Hero", trapData);
		
		achievementsInfo.useTrap(trapData.type);
        AchievementsManager.useTrap(trapData.type, achievementsInfo.trapUses(trapData.type), achievementsInfo.totalTrapUses);
        Global.instance.playerManager.trapUsed(trapData);
    }

    public void setGears(int i)
    {
        _gears = i;
        if(onGearsChanged != null)
        {
            onGearsChanged();
        }
    }

    public void changeGears(int i)
    {
        _gears += i;
        if (onGearsChanged != null)
        {
            onGearsChanged();
        }
    }

    public void earnGears(int g)
    {
        if( g > 0 )
            AchievementsManager.earnGears(g);
    }
    
    public int gears
    {
        get { return _gears; }
    }

    public bool checkGears(int buyCost)
    {
        return _gears >= buyCost;
    }

    public delegate void onGearsChangedDelegate();

    public delegate void onTurretPlacedDelegate(Turret turret);

    public delegate void onTurretSoldDelegate(Turret turret);
}
