/*
 * A buy icon that sends its click to PDagobaKingTrapsState, as a trap purchase or, when isTrap is
 * false, as a skill purchase of skillType.
 */
using UnityEngine;

public class DagobaKingTrapIcon : MonoBehaviour {
    public UISprite sprite;
    public UILabel cost;

    public bool isTrap;
    public KingUpgradesWindow.SkillType skillType;

    public void onBuyClick() {
        if (isTrap) {
            States.State<PDagobaKingTrapsState>().onBuyTrapClick();
        } else {
            States.State<PDagobaKingTrapsState>().onBuySkillClick(skillType);
        }
    }
}
