/*
 * A slot button that takes one of the battle UI's ant drag items by index, shows it and reparents
 * it to itself; hideAnt hides the item again but keeps the reference.
 */
using UnityEngine;

public class AntButton : MonoBehaviour {
    public DragDropAnt dragDrop;

    public void setAnt(int b)
    {
        // An out-of-range index clears the slot and shows nothing.
        if (b >= 0 && b < BattleUI.instance.antDrags.Count)
        {
            dragDrop = BattleUI.instance.antDrags[b];
        }
        else
        {
            dragDrop = null;
        }

		if (dragDrop != null)
		{
            UISprite spr = dragDrop.GetComponent<UISprite>();
			spr.MakePixelPerfect();
            dragDrop.gameObject.SetActive(true);
            dragDrop.reparent(this);
		}
    }

    public void hideAnt()
    {
        if (dragDrop != null)
        {
            dragDrop.gameObject.SetActive(false);
        }
    }
}
