/*
 * A top bar that shows gold, crystals and ant mercenaries, refreshed from PlayerManager's change
 * events while it is shown. Its buttons lead to the bank, the map, the anthill or the main menu.
 */
using UnityEngine;

public class TopPanelGameResources : MonoBehaviour {
    public UILabel moneyCount;
    public UILabel crystalsCount;
    public UILabel antsCount;

    public GameObject toMapBttn;
    public GameObject toAnthillBttn;

	public void show() {
		// These events are static, so each show must be matched by a hide; two calls to show
		// without a hide make update run twice per change.
		PlayerManager.onGoldChanged += update;
		PlayerManager.onCrystalsChanged += update;
		PlayerManager.onAntsChanged += update;
		update();

        // Only one travel button shows: the anthill button on the map, and the map button
        // everywhere else.
        if (isMap()) {
            toAnthillBttn.SetActive(true);
            toMapBttn.SetActive(false);
        } else {
            toAnthillBttn.SetActive(false);
            toMapBttn.SetActive(true);
        }
	}
	public void hide() {
		PlayerManager.onGoldChanged -= update;
		PlayerManager.onCrystalsChanged -= update;
		PlayerManager.onAntsChanged -= update;
	}
	
	private void update() {
		moneyCount.text = Global.instance.playerManager.goldCount.ToString();
		crystalsCount.text = Global.instance.playerManager.crystalsCount.ToString();
		antsCount.text = Global.instance.playerManager.antMercenariesCount.ToString();
	}

	public void onGoldClick() {
        if (isMap()) {
            // From the map the bank is not pushed directly. AnthillState is told to open it on
            // entry, and then becomes the current state; anywhere else the bank is pushed onto the
            // current state.
            States.State<AnthillState>().popupOnEnter = States.State<PBankState>();
            States.Change<AnthillState>();
        } else {
            States.Push<PBankState>();
        }
	}
	
	public void onCrystalClick() {
        if (isMap()) {
            States.State<AnthillState>().popupOnEnter = States.State<PBankState>();
            States.Change<AnthillState>();
        } else {
            States.Push<PBankState>();
        }
	}
	
	public void onAntsClick() {
        if (isMap()) {
            States.State<AnthillState>().popupOnEnter = States.State<PBankState>();
            States.Change<AnthillState>();
        } else {
            States.Push<PBankState>();
        }
	}
	
	public void onExitClick() {
		States.Change<MainMenuState>();
	}

    public void onToAnthillClick() {
        States.State<MapState>().onAnthillClick();
    }

    public void onToMapClick() {
        States.Change<MapState>();
    }

    private bool isMap() {
        return States.Current == States.State<MapState>();
    }
}
