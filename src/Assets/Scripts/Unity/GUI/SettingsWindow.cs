/*
 * Lets the player change music volume, sound volume and mute, with each change applied to the
 * sound manager at once. show takes a snapshot of the current values, cancel restores that
 * snapshot, and accept saves the current values through saveSettings. Both then call the callbacks
 * passed to init.
 */
using UnityEngine;
using System;

public class SettingsWindow : MonoBehaviour {
    public UISlider musicSlider;
    public UISlider soundSlider;

    private float tempSound;
    private float tempMusic;
    /// <summary>
    /// A snapshot of muteMusic only; cancel restores both mute flags from this one value.
    /// </summary>
    private bool tempMute;

    private System.Action onAcceptAction;
    private System.Action onCancelAction;


    public void init(System.Action onAccept, System.Action onCancel) {
        onAcceptAction = onAccept;
        onCancelAction = onCancel;
    }

    public void show(bool fromMainMenu) {
        gameObject.SetActive(true);

        tempMusic = Global.instance.soundManager.musicVolume;
        tempSound = Global.instance.soundManager.soundVolume;
        tempMute = Global.instance.soundManager.muteMusic;

        musicSlider.value = tempMusic;
        soundSlider.value = tempSound;
    }

    public void hide() {
        gameObject.SetActive(false);
    }

    void cancel() {
        Global.instance.soundManager.soundVolume = tempSound;
        Global.instance.soundManager.musicVolume = tempMusic;
        Global.instance.soundManager.muteMusic = tempMute;
        Global.instance.soundManager.muteSound = tempMute;
    }

    public void onAcceptClick() {
        Global.instance.soundManager.saveSettings();
        if (onAcceptAction != null) {
            onAcceptAction();
        }
    }

    public void onCancelClick() {
        cancel();
        if (onCancelAction != null) {
            onCancelAction();
        }
    }

    public void changeSound() {
        // Reads the slider that raised the event through UIProgressBar.current, so this works only
        // as an NGUI slider callback.
        Global.instance.soundManager.soundVolume = UIProgressBar.current.value;
    }

    public void changeMusic() {
        Global.instance.soundManager.musicVolume = UIProgressBar.current.value;
    }

    public void muteSound() {
        UIToggle t = UIToggle.current;
        // A single toggle mutes music and sound together.
        Global.instance.soundManager.muteMusic = t.value;
        Global.instance.soundManager.muteSound = t.value;
    }
   
}
