/*
 * Buffers animation trigger requests and passes each new one to a Unity Animator. SetTrigger only
 * records the request. Each update call fires it once it differs from the last fired trigger and
 * layer 0 is not mid-transition, also appending a log line.
 */
using UnityEngine;

public class CustomAnimator
{
  [System.NonSerialized]
  public string log;
  private Animator _animator;
  private string _lastAnimTrigger = string.Empty;
  private string _newAnimTrigger = string.Empty;

  public CustomAnimator(Animator animator_) {
    _animator = animator_;
  }

  public void SetTrigger(string newTrigger_) {
    _newAnimTrigger = newTrigger_;
  }

  /// <summary>
  /// Resetting the last trigger lets the same pending trigger fire again on the next update.
  /// </summary>
  public void clearAnimationTrigger() {
    _lastAnimTrigger = string.Empty;
  }

  public void update() {
    if ((_lastAnimTrigger != _newAnimTrigger) && !_animator.IsInTransition(0)) {
      log += "Time: " + Time.time + ", " + _animator.transform.parent.name + " anim trigger: " + _lastAnimTrigger + " -> " + _newAnimTrigger + "\n";
      _lastAnimTrigger = _newAnimTrigger;
      _animator.SetTrigger(_newAnimTrigger);
    }
  }

  public void setSpeed(float f) {
    _animator.speed = f;
  }
}
