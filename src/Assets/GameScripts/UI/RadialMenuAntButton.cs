/*
 * Radial menu button whose show overload takes an ant id and only shows the button.
 */
using UnityEngine;

public class RadialMenuAntButton : RadialMenuButton
{
    public DragDropAnt dragDrop;

    public void show(int antId)
    {
        show();
    }
}
