/*
 * Drives the anthill screen. show starts a random smoke loop, subscribes the top resource panel
 * and plays ambient effects. Opening the bank, skills, turrets, traps or encyclopedia pushes that
 * popup state and stops the effects, and onDoneClick pops the state and restarts them.
 */
using UnityEngine;
using System.Collections;

public class AnthillController : MonoBehaviour {
    public UISpriteAnimation smokeAnimation1;
    public UISpriteAnimation smokeAnimation2;

    public AnthillSFXManager fxManager;
    public TopPanelGameResources topResourcesPanel;
    public KingPlace kingPlace;
    public FencePlace fencePlace;

    public AnthillTutorialManager anthillTutorail;

    public void show() {
        animateSmoke();

        topResourcesPanel.show();

        fxManager.playAnthillFXs();
    }

    public void hide() {
        topResourcesPanel.hide();
    }

    public void onDoneClick() {
        States.Pop();
        // Restarts the ambient effects after returning from a popup that stopped them.
        fxManager.playAnthillFXs();
    }

    public void showBank() {
        States.Push<PBankState>();
        fxManager.stopAnthillFXs();
    }

    public void showSkills() {
        PKingUpgradeState state = States.State<PKingUpgradeState>();
        States.Push(state);
        fxManager.stopAnthillFXs();
    }

    public void showTurrets() {
        States.Push<PTowersUpgradeState>();
        fxManager.stopAnthillFXs();
    }

    public void showTraps() {
        States.Push<PTrapsState>();
        fxManager.stopAnthillFXs();
    }

    public void showEncyclopedia() {
        States.Push<PEncyclopediaState>();
        fxManager.stopAnthillFXs();
    }

    

	public void onAchievementsClick() {
		// The achievements UI opens once AchievementsManager calls back, whatever success value it
		// passes.
		AchievementsManager.initiate(delegate(bool success) {
			Social.ShowAchievementsUI();
		});
	}

    /// <summary>
    /// The coroutine calls this method again at its end, so one call keeps the loop running, and
    /// each further call to show adds another loop.
    /// </summary>
    private void animateSmoke() {
        StartCoroutine(animateCoroutine());
    }

    IEnumerator animateCoroutine() {
        float duration = UnityEngine.Random.Range(2f, 4f);

        float i = UnityEngine.Random.value;
        // Every 2 to 4 seconds, one of the two smoke animations is picked with equal odds and
        // restarted, and the other is hidden.
        if (i > 0.5) {
            smokeAnimation1.gameObject.SetActive(true);
            smokeAnimation2.gameObject.SetActive(false);
            smokeAnimation1.ResetToBeginning();
        } else {
            smokeAnimation1.gameObject.SetActive(false);
            smokeAnimation2.gameObject.SetActive(true);
            smokeAnimation2.ResetToBeginning();
        }
        yield return new UnityEngine.WaitForSeconds(duration);
        animateSmoke();
    }
}
