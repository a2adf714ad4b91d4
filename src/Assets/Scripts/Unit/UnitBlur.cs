/*
 * Adds a duration setting to a resizable sprite; Start does nothing.
 */
using UnityEngine;

public class UnitBlur : SpriteResizable
{
    public float duration;

    public UnitBlur ()
    {
    }

	void Start ()
    {
    }
}
