/*
 * Fills a window announcing a new trap from the first level entry of the given trap data, with a
 * localized title, description, icon and stats, and passes the view and done buttons on to the
 * PNewTrapState state.
 */
using UnityEngine;

public class NewTrapWindow : AnimatedWindow {
    public UILabel titleLabel;
    public UISprite iconSprite;
    public UILabel descLabel;
    public UILabel attackLabel;
    public UILabel cooldownLabel;
    public UILabel radiusLabel;
    public UILabel durationLabel;
    public GameObject durationGO;
    

    public void show(TrapData data_) {
        base.show();

        var trapLevData = data_.traps[0];

        titleLabel.text = LocDB.Get("#new_trap_title")+" «"+LocDB.Get("#"+trapLevData.type)+"»";
        descLabel.text = LocDB.Get("#"+trapLevData.type+"_desc");
        
        iconSprite.spriteName = trapLevData.spriteName;

        attackLabel.text = trapLevData.damage.ToString();
        cooldownLabel.text = trapLevData.cooldown.ToString();
        durationLabel.text = trapLevData.duration.ToString();
        radiusLabel.text = trapLevData.radius.ToString();
        // Traps with zero duration hide the whole duration row instead of showing 0.
        durationGO.SetActive( trapLevData.duration != 0 );
    }

    public void onViewClick() {
        States.State<PNewTrapState>().onViewClick();
    }

    public void onDoneClick() {
        States.State<PNewTrapState>().onCloseClick();
    }

}
