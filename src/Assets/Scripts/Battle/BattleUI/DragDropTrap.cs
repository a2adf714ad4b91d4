/*
 * Drag handle for a trap button. While dragged, it carries an example of the trap prefab whose
 * placement collider decides, on release, whether BattleState places the trap at the dragged
 * position. setData supplies the trap level and icon; starting a drag with no data destroys the
 * handle.
 */
using UnityEngine;

public class DragDropTrap : UIDragDropItem
{
	private GameObject _trapExample;
	[HideInInspector]
    public TrapLevelData data;
	private SpriteRenderer sprite;
	private TrapPlaceCollider trapPlace;
    public UISprite thisSprite;

    public void setData(TrapLevelData td)
    {
        data = td;
        if (data != null) 
        {
            thisSprite.spriteName = data.spriteName;
        }
    }

	protected override void OnDragDropStart ()
    {
        if (data == null)
        {
            NGUITools.Destroy(gameObject);
            return;
        }

        GameObject myTrapPrefab = NGUITools.AddChild(gameObject, data.prefab);

        myTrapPrefab.transform.localScale = new Vector3(768, 768, 1);
        Trap trapScript = myTrapPrefab.GetComponent<Trap>();
        trapScript.showExample(data);
        trapPlace = myTrapPrefab.GetComponentInChildren<TrapPlaceCollider>();
        trapPlace.init(data);

        // The button sprite is hidden so that only the trap example follows the pointer.
        thisSprite.enabled = false;

        BattleUI.instance.clearTurretPlaceSelection();

        base.OnDragDropStart ();
	}

    protected override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);
        // Every move passes the position through BaseGameSettings.gamePosition, and the trap is
        // later placed at this adjusted position.
        transform.position = BaseGameSettings.gamePosition(transform.position);
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        if (trapPlace.canBePlaced())
        {
            BattleUI.instance.antsShouts.onTrapActivated();
            States.State<BattleState>().placeTrap(data, transform.position);
        }

        // The example's collider object is destroyed whether or not the trap was placed.
        Destroy(trapPlace.gameObject); 

        base.OnDragDropRelease(surface);
    }
}
