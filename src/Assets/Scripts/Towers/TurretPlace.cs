/*
 * A build slot for one turret. It shows a random stone sprite, snaps itself to the game grid and
 * forwards clicks to the battle UI's selection. isFree stays true while turret is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretPlace : SpriteResizable
{
    public List<Sprite> stones;
    public Transform radialMenuCenter;
    public Transform turretCenter;
    public GameObject turretInitPrefab;

    [HideInInspector]
    public Turret turret;

    public SpriteRenderer spriteRenderer;

    private PolygonCollider2D c2D;

    public bool isFree
    {
        get { return turret == null; }
    }

    protected override void Awake() 
    {
        spriteRenderer.sprite = stones[Random.Range(0, stones.Count)];

        ResolutionHelper.updateSpriteAtlas(this);
        c2D = GetComponent<PolygonCollider2D>();
		base.Awake();

        // Snapping runs after base.Awake: the slot is rounded and converted to a game position,
        // and the turret centre is rounded by its own rule.
        transform.position = BaseGameSettings.roundPosition00(transform.position);
        transform.position = BaseGameSettings.gamePosition(transform.position);
        turretCenter.transform.position = BaseGameSettings.roundPosition0505(turretCenter.transform.position);
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
    }

    public void enable()
    {
        c2D.enabled = true;
    }

    public void disable()
    {
        c2D.enabled = false;
    }

    public void onMouseDown() 
    {
        BattleUI.instance.setTurretPlaceSelection(this);
    }
}
