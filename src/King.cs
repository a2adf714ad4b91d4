/*
 * A unit that sends its hit-point fraction to the battle UI on every change. It triggers an ants
 * shout the first time health falls to or below 70, 50, 30 and 10 percent. Start subscribes to
 * hit-point changes and OnDestroy unsubscribes.
 */
using UnityEngine;


public class King : Unit
{
  public Unit.FacingDirection facingDirection;
  private bool on70PercentShout;
  private bool on50PercentShout;
  private bool on30PercentShout;
  private bool on10PercentShout;

  protected override void Awake ()
  {
    base.Awake();

    facingDir = facingDirection;
    // Only BR and TR set facingRight; other directions leave it unchanged.
    if (facingDir == Unit.FacingDirection.BR || facingDir == Unit.FacingDirection.TR) {
      facingRight = true;
    }
  }

  protected void Start() {
    charasteristics.onChangeHitPoints += hpChanged;

  }

  private void OnDestroy ()
  {
    charasteristics.onChangeHitPoints -= hpChanged;
  }

  public void useMagic() {
    var fsm = GetComponent<PlayMakerFSM>();
    fsm.SendEvent("UseMagic");

  }

  private void hpChanged(GameObject owner, int hp) {
    // For example, 35 hp out of 100 maximum gives 0.35.
    float percent = (float)hp / charasteristics.maxHitPoints;
    BattleUI.instance.setKingHP(percent);
    checkAntsShout(percent);

  }

  /// <summary>
  /// The checks are independent and the flags are never reset. One drop from 1.0 to 0.25 therefore
  /// fires three shouts in a single call.
  /// </summary>
  private void checkAntsShout(float percent) {
    if ((percent <= 0.7f) && !on70PercentShout) {
      BattleUI.instance.antsShouts.onKingLowHP();
      on70PercentShout = true;
    }
    if ((percent <= 0.5f) && !on50PercentShout) {
      BattleUI.instance.antsShouts.onKingLowHP();
      on50PercentShout = true;
    }
    if ((percent <= 0.3f) && !on30PercentShout) {
      BattleUI.instance.antsShouts.onKingLowHP();
      on30PercentShout = true;
    }
    if ((percent <= 0.1f) && !on10PercentShout) {
      BattleUI.instance.antsShouts.onKingLowHP();
      on10PercentShout = true;
    }
  }

  public void setMeleeRadiusInPixels(int radius) {
    _meleeTrigger.setRadiusInPixels(radius);
  }
}
