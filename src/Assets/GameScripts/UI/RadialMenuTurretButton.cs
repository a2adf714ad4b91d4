/*
 * Radial menu button for one turret type, with three looks: blocked, showing a turret's icon and
 * price, and a confirm mark. The cost colour is green when gears cover the buy cost and red when
 * they do not; updateCost refreshes it.
 */
using UnityEngine;

public class RadialMenuTurretButton : RadialMenuButton
{
    public Turret.Type type;
    public GameObject green;
    public GameObject red;
    public UILabel label;
    public GameObject ok;
    public GameObject block;
    /// <summary>
    /// Cost source taken from the shown prefab; it is null while the button is blocked, and
    /// updateCost then does nothing.
    /// </summary>
    private TurretChars _turret;

    public void showBlock()
    {
        iconSprite.gameObject.SetActive(false);
        ok.SetActive(false);
        block.SetActive(true);
        green.gameObject.SetActive(false);
        red.gameObject.SetActive(false);
        label.gameObject.SetActive(false);
        _turret = null;
        // Switching off the collider stops clicks on a blocked button.
        collider.enabled = false;
    }

    public virtual void showTurret(GameObject prefab)
    {
        iconSprite.gameObject.SetActive(true);
        ok.SetActive(false);
        block.SetActive(false);
        label.gameObject.SetActive(true);
        Turret.Type type = prefab.GetComponent<Turret>().type;
        iconSprite.spriteName = Utils.getIconName(type);
        _turret = prefab.GetComponent<TurretChars>();
        label.text = _turret.getBuyCost().ToString();
        updateCost();
        collider.enabled = true;
    }

    public void showOk()
    {
        // Leaves the cost label and colour as they were; only the icon gives way to the confirm
        // mark.
        iconSprite.gameObject.SetActive(false);
        ok.SetActive(true);
        block.SetActive(false);
        collider.enabled = true;
    }

    public void updateCost()
    {
        if (_turret == null)
        {
            return;
        }

        if (States.State<BattleState>().checkGears(_turret.getBuyCost()))
        {
            green.gameObject.SetActive(true);
            red.gameObject.SetActive(false);
        }
        else
        {
            green.gameObject.SetActive(false);
            red.gameObject.SetActive(true);
        }
    }

    public int getCost()
    {
        // Needs showTurret to have run since the last showBlock.
        return _turret.getBuyCost();
    }
}
