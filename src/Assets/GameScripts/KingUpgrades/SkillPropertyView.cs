/*
 * Shows one skill stat row: an icon chosen by PropertyType and a label with the value passed to
 * one of the init overloads. Each overload stores its value in its own field, clears the other
 * two, writes the label text and then calls ini. ini hides the whole GameObject when the value
 * shows nothing, and otherwise picks the sprite through setView.
 */
using UnityEngine;

public class SkillPropertyView : MonoBehaviour {

    public enum PropertyType {
        Attack,
        Defence,
        Radius,
        Cooldown,
        Duration,
        HitPoints,
        Flight
    }

    /// <summary>
    /// Set by ini, then read by ini and setView to decide visibility and sprite.
    /// </summary>
    private PropertyType type;

    /// <summary>
    /// c, d and f hold the value from the int, float and bool overloads; each overload resets the
    /// other two, so only the last overload's field can be non-zero or true.
    /// </summary>
    private int c;
    private float d;
    private bool isPercents;
    private bool f;

    public UISprite icon;
    public UILabel count;

    /// <summary>
    /// Int overload; the label is the plain number. Calls with a literal 0 also land here and hide
    /// the row.
    /// </summary>
    public void init(PropertyType type_, int count_) {
        c = count_;
        d = 0;
        f = false;
        count.text = count_.ToString();
        ini(type_);
    }

    public void init(PropertyType type_, float count_) {
        init(type_, count_, false);
    }

    /// <summary>
    /// With percents the value is read as a fraction: 0.25 becomes 25 and then "25%". The int cast
    /// truncates toward zero, so 0.257 also shows "25%".
    /// </summary>
    public void init(PropertyType type_, float count_, bool percents) {
        d = count_;
        isPercents = percents;
        c = 0;
        f = false;
        if (percents) {
            count.text = ((int)(count_ * 100) + "%");
        }
        else {
            count.text = count_.ToString();
        }
        ini(type_);
    }

    /// <summary>
    /// The label is "+" or "-". Only the Flight type looks at f, so for any other type this
    /// overload always hides the row, because c and d are zero.
    /// </summary>
    public void init(PropertyType type_, bool value) {
        f = value;
        c = 0;
        d = 0;
        if (value) {
            count.text = "+";
        }
        else {
            count.text = "-";
        }
        ini(type_);
    }

    /// <summary>
    /// Flight shows only when f is true; every other type shows only for a positive c or d, so zero
    /// and negative values hide the row. setView runs only for visible rows, so a hidden row keeps
    /// its old sprite.
    /// </summary>
    private void ini(PropertyType type_) {
        type = type_;
        if (type == PropertyType.Flight) {
            if (f) {
                gameObject.SetActive(true);
                setView();
            }
            else {
                gameObject.SetActive(false);
            }
        }
        else {
            if (c > 0 || d > 0) {
                gameObject.SetActive(true);
                setView();
            }
            else {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps each PropertyType to a fixed sprite name in the icon's atlas.
    /// </summary>
    private void setView() {
        switch (type) {
            case PropertyType.Attack:
                icon.spriteName = "ifa_little_attack";
                break;
            case PropertyType.Defence:
                icon.spriteName = "ifa_little_protect";
                break;
            case PropertyType.Radius:
                icon.spriteName = "ifa_little_radius";
                break;
            case PropertyType.Cooldown:
                icon.spriteName = "ifa_little_recharge";
                break;
            case PropertyType.Duration:
                icon.spriteName = "ifa_little_time";
                break;
            case PropertyType.HitPoints:
                icon.spriteName = "ifa_little_live";
                break;
            case PropertyType.Flight:
                icon.spriteName = "ifa_little_fly";
                break;
        }
    }
}
