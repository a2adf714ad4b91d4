/*
 * Scales and colours a sprite bar by a value over maxValue for one unit. The bar hides when the
 * unit is killed and shows again when it is resurrected. The unit comes from init or, failing
 * that, from a search in Start.
 */
using UnityEngine;

public class UnitProgressBar : MonoBehaviour
{
    public SpriteRenderer foreground;
    public Color color100;
    public Color color75;
    public Color color50;
    public Color color25;
    public float speed = 1f;

    protected Unit _unit;

    /// <summary>
    /// Divisor used by changeValue; subclasses overwrite it, and it is 1 by default.
    /// </summary>
    protected float maxValue = 1f;

    public void init(Unit u)
    {
        _unit = u;
    }

    protected virtual void Start()
    {
        foreground.color = color100;
        foreground.transform.localScale = new Vector2(1f, 1f);

        if (_unit == null)
        {
            // Searches the parent's children, so the bar has to share a parent with the Unit.
            _unit = transform.parent.GetComponentInChildren<Unit>();
        }

        _unit.onKilled += onKilled;
    }

    protected virtual void OnDestroy()
    {
        _unit.onKilled -= onKilled;
        _unit.onResurrected -= onResurrected;
    }

    /// <summary>
    /// Swaps subscriptions so that only one of the two handlers is attached at a time.
    /// </summary>
    private void onKilled(GameObject e)
    {
        _unit.onKilled -= onKilled;
        _unit.onResurrected += onResurrected;
        gameObject.SetActive(false);
    }

    private void onResurrected(GameObject e)
    {
        _unit.onResurrected -= onResurrected;
        _unit.onKilled += onKilled;
        gameObject.SetActive(true);
    }

    protected void changeValue(int newValue)
    {
        if (newValue < 0)
        {
            newValue = 0;
        }

        // Example: 30 of maxValue 100 gives part 0.3. The bar is scaled to 0.3 of its width and
        // coloured color50, because 0.3 lies in (0.25, 0.5].
        float part = newValue / maxValue;
        foreground.transform.localScale = new Vector3(part, 1f, 1f);

        if (part > 0.5f)
        {
            if (part > 0.75f)
            {
                foreground.color = color100;
            }
            else
            {
                foreground.color = color75;
            }
        }
        else
        {
            if (part > 0.25f)
            {
                foreground.color = color50;
            }
            else
            {
                foreground.color = color25;
            }
        }
    }
}
