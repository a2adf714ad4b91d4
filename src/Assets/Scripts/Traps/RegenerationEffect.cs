/*
 * Heals the Unit by value each second and plays a regeneration animation on a child of the unit's
 * view. Awake creates the child with a SpriteRenderer, and Start adds the Animator. use sets the
 * Restart trigger only when heal reports a positive amount. changeSpriteAtlas swaps in a
 * SpriteResizable copied from another one, and OnDestroy removes the child.
 */
using UnityEngine;

public class RegenerationEffect : IterativeEffect
{
    public int value;
    private Unit unit;

    public RuntimeAnimatorController anim;
    GameObject regenGO;
    Animator regenAnim;
    SpriteResizable regenSr;

	
    protected override void Awake()
    {
	    base.Awake();
	    this.unit = GetComponent<Unit>();
        this.regenGO = new GameObject();
        this.regenGO.name = "regenAnim";
        regenGO.transform.parent = unit.view.transform;
        // The small negative z puts the child just in front of the view, and sortingOrder 1 draws
        // it above order 0.
        regenGO.transform.localPosition = new Vector3(0, 0, -0.001f);

        SpriteRenderer sr = regenGO.AddComponent<SpriteRenderer>();
        sr.sortingOrder = 1;

    }

    /// <summary>
    /// Replaces the empty base Start, so use does not fire at once the way it does in DOTEffect.
    /// </summary>
    protected override void Start()
    {
        this.regenAnim = this.regenGO.AddComponent<Animator>();
        this.regenAnim.runtimeAnimatorController = anim;
    }

    protected override void use()
    {
        
    	if (this.unit.heal(this.value) > 0)
        {
        	this.regenAnim.SetTrigger("Restart");
        }
    }

    public void changeSpriteAtlas(SpriteResizable sr_)
    {
        if (regenSr != null)
        {
            Destroy(regenSr);
        }
        
        // Any earlier SpriteResizable was destroyed above, so the child takes its sprites path
        // only from the latest call.
        regenSr = regenGO.AddComponent<SpriteResizable>();
        regenSr.spritesPath = sr_.spritesPath;
		regenSr.bundleType = AssetBundleType.bugs;
        regenSr.callTime = ResolutionHelper.CallTime.Update;
    }

    /// <summary>
    /// Does not call the base OnDestroy; only the child object is removed.
    /// </summary>
    protected override void OnDestroy()
    {
    	UnityEngine.Object.Destroy(this.regenGO);
    }
}
