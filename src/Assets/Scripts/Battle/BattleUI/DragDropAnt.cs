/*
 * A draggable ant icon that sits on an AntButton and is dropped onto turret surfaces. Starting a
 * drag arms the turret surfaces through BattleUI and, when started from one of the main ant
 * buttons, closes any turret menu. On release, the first registered surface with the ant over it
 * and no ant yet receives the ant through BattleState.placeAnt; otherwise the ant is reset.
 * OnDragDropEnd and reparent share one rule: spring back to the parent when the icon is visible
 * and the panels have finished sliding in, and snap to local zero otherwise.
 */
using UnityEngine;

public class DragDropAnt : UIDragDropItem
{
	public AntButton buttonOn;
	public int id;

	public void setAnt (bool hasAnt) {}

	protected override void OnDragDropStart ()
	{
		BattleUI.instance.beginDragAnt();

		// IndexOf is -1 when buttonOn is outside antButtons, and in that case the turret menu
		// stays open.
		if (BattleUI.instance.antButtons.IndexOf(buttonOn) != -1)
		{
			BattleUI.instance.clearTurretPlaceSelection();
		}

		base.OnDragDropStart ();
    }

	protected override void OnDragDropRelease (GameObject surface)
	{
		var surfaces = BattleUI.instance.getAntSurfaces();
		bool antPlaced = false;
		foreach (var surfaceIt in surfaces)
		{
			if (surfaceIt.antOverTurret && surfaceIt.canPlaceAnt())
			{
				States.State<BattleState>().placeAnt(surfaceIt, id);
				gameObject.SetActive(false);
				BattleUI.instance.antsShouts.onAntPuttedIntoTurret();
				antPlaced = true;
				break;
			}
		}
		if (!antPlaced)
		{
			States.State<BattleState>().resetAnt(id);
			gameObject.SetActive(true);
		}
        
		// Surfaces are unlit only after the placement check, because unlighting clears
		// antOverTurret through OnTriggerExit.
		BattleUI.instance.endDragAnt();
		BattleUI.instance.updateAnts();

		base.OnDragDropRelease(surface);
	}

	protected override void OnDragDropEnd()
	{
		base.OnDragDropEnd();

		if (gameObject.activeInHierarchy && BattleUI.instance.startAnimationEnded)
        {
            // The spring has strength 13 and runs in world space on unscaled time, so the return
            // does not depend on Time.timeScale.
            SpringPosition sp = SpringPosition.Begin(gameObject, mParent.position, 13);
            sp.ignoreTimeScale = true;
            sp.worldSpace = true;
        }
        else
        {
            SpringPosition sp = gameObject.GetComponent<SpringPosition>();
            if (sp != null)
            {
                sp.enabled = false;
            }
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

	public void reparent(AntButton newParent)
	{
		// The old button drops its link first, so only one button points at this icon.
		if (buttonOn != null)
		{
			buttonOn.dragDrop = null;
		}
		
		buttonOn = newParent;
		buttonOn.dragDrop = this;

		transform.parent = newParent.transform;
		transform.localScale = Vector3.one;
		mParent = newParent.transform;

		if (gameObject.activeInHierarchy && BattleUI.instance.antButtons.IndexOf(newParent) != -1 && BattleUI.instance.startAnimationEnded)
        {
            SpringPosition sp = SpringPosition.Begin(gameObject, mParent.position, 13);
            sp.ignoreTimeScale = true;
            sp.worldSpace = true;
        }
        else
        {
            SpringPosition sp = gameObject.GetComponent<SpringPosition>();
            if (sp != null)
            {
                sp.enabled = false;
            }
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }
	}
}
