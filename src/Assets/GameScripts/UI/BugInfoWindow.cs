/*
 * Fills a unit info panel with an icon, a localised title, three stat labels and up to three
 * property pictograms, then slides it in with its position tween. deinit plays the tween back and
 * deactivates the object once the tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BugInfoWindow : MonoBehaviour
{
    public UISprite wIcon;
    public UILabel title;
    public List<UISprite> pictogramms;
    public UILabel attackValue;
    public UILabel hpValue;
    public UILabel speedValue;
    public TweenPosition tweenPos;

    public void init(string unitName, int attack, int hp, int speed, BugPropertyPic pic1, BugPropertyPic pic2,
        BugPropertyPic pic3)
    {
        wIcon.spriteName = unitName;
        wIcon.MakePixelPerfect();
        // The localisation key is the unit name with '#' in front.
        title.text = LocDB.Get("#" + unitName);
        fillStats(attack, hp, speed);
        fillPictogramms(pic1, pic2, pic3);
        gameObject.SetActive(true);
        tweenPos.PlayForward();
    }

    public void deinit()
    {
        EventDelegate.Callback onTweenDone = () => { gameObject.SetActive(false); };
        // The callback is added as one-shot, so it runs only when this reverse play finishes.
        EventDelegate.Add(tweenPos.onFinished, onTweenDone, true);
        tweenPos.PlayReverse();
    }

    public void onCloseClick()
    {
        deinit();
    }

    private void fillStats(int attack, int hp, int speed)
    {
        this.attackValue.text = attack.ToString();
        this.hpValue.text = hp.ToString();
        this.speedValue.text = speed.ToString();
    }

    private void fillPictogramms(BugPropertyPic pic1, BugPropertyPic pic2, BugPropertyPic pic3)
    {
        // Expects at least three entries in pictogramms. A None property hides its slot; any other
        // value uses its enum name as the sprite name.
        setView(pictogramms[0], pic1.ToString(), pic1 != BugPropertyPic.None);
        setView(pictogramms[1], pic2.ToString(), pic2 != BugPropertyPic.None);
        setView(pictogramms[2], pic3.ToString(), pic3 != BugPropertyPic.None);
    }

    private void setView(UISprite sprt, string name, bool isVis)
    {
        if (isVis)
        {
            sprt.spriteName = name;
            sprt.gameObject.SetActive(true);
        }
        else
        {
            sprt.gameObject.SetActive(false);
        }
    }
}
