/*
 * Creates the settings window from a prefab the first time settingsWindow is read and parents it
 * under settingsPanel. Both its accept and cancel callbacks pop the current state.
 */
using UnityEngine;

public class SettingsGUI : MonoBehaviour {
    public GameObject settingsPrefab = null;
    public UIPanel settingsPanel = null;

    private SettingsWindow _settings;

    public SettingsWindow settingsWindow {
        get {
            if (_settings == null) {
                createSettings();
            }
            return _settings;
        }
    }

    void createSettings() {
        GameObject settings = Instantiate(settingsPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        settings.transform.parent = settingsPanel.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to one under
        // the panel.
        settings.transform.localScale = Vector3.one;

        _settings = settings.GetComponent<SettingsWindow>();
        _settings.init(
            delegate() {
                States.Pop();
            },
            delegate() {
                States.Pop();
            }
        );
    }
}
