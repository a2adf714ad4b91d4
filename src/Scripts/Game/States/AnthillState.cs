/*
 * Shows AnthillController on entry, then either pushes a one-shot popup state or starts the
 * anthill tutorial, and marks the anthill as opened. It builds enlarged king and fence models at
 * the GUI's placeholder spots. While active it listens to PlayerManager.onUseNewSkill so that a
 * new skill rebuilds the matching model, and it unsubscribes on exit.
 */
using UnityEngine;

public class AnthillState : BaseState 
{
	/// <summary>
	/// Used once: it is cleared right after being pushed, so re-entering the anthill does not show
	/// the popup again.
	/// </summary>
	[HideInInspector]
	public BaseState popupOnEnter;
	public AnthillController gui;

    private GameObject _king;
    private GameObject _fence;

	public override void OnEntered ()
	{
		gui = FindObjectOfType<AnthillController>();
		gui.show();
		if (popupOnEnter != null)
		{
			States.Push(popupOnEnter);
			popupOnEnter = null;			
		}
		else
		{
			gui.anthillTutorail.onAnthillOpened();
		}
		Global.instance.playerManager.tutorial.anthillWasOpened = true;
        PlayerManager.onUseNewSkill += onUseNewSkill;
        createKing();
        createFence();
	}

    private void onUseNewSkill(KingUpgradesWindow.SkillType skillType)
    {
        // Armor and Sword rebuild the king model; every other skill type rebuilds the fence.
        if (skillType == KingUpgradesWindow.SkillType.Armor || skillType == KingUpgradesWindow.SkillType.Sword)
        {
            Destroy(_king);
            createKing();
        }
        else
        {
            Destroy(_fence);
            createFence();
        }
    }

    /// <summary>
    /// The model is scaled 1.5 times in x and y and loses its HP bar, and the placeholder is hidden
    /// so that only the created model shows.
    /// </summary>
    private void createKing()
    {
        _king = Utils.createKing(gui.kingPlace);
        Vector3 scale = _king.transform.localScale;
        scale.x *= 1.5f;
        scale.y *= 1.5f;
        _king.transform.localScale = scale;
        UnitHPProgressBar progressBar = _king.gameObject.GetComponentInChildren<UnitHPProgressBar>();
        if (progressBar != null)
        {
            Destroy(progressBar.gameObject);
        }
        gui.kingPlace.gameObject.SetActive(false);
    }

    private void createFence()
    {
        _fence = Utils.createFence(gui.fencePlace);
        Vector3 scale = _fence.transform.localScale;
        scale.x *= 1.5f;
        scale.y *= 1.5f;
        _fence.transform.localScale = scale;
        UnitHPProgressBar progressBar = _fence.gameObject.GetComponentInChildren<UnitHPProgressBar>();
        if (progressBar != null)
        {
            Destroy(progressBar.gameObject);
        }
        gui.fencePlace.gameObject.SetActive(false);
    }

	public override void OnExit()
	{
		base.OnExit();
        // The event is static, so this handler stays attached across exits unless it is removed
        // here.
        PlayerManager.onUseNewSkill -= onUseNewSkill;
		if (gui != null)
		{
			gui.hide();
			gui = null;
		}
	}
	
	public override void OnResume ()
	{
		base.OnResume ();
	}
	
	public override void OnPaused ()
	{
		base.OnPaused ();
		// Tutorial hints are cleared whenever another state is pushed on top, such as the popup
		// from OnEntered.
		gui.anthillTutorail.destroyAllHints();
	}
}
