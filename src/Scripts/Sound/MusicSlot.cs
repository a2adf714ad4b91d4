/*
 * Plays a music clip for as long as this object exists: Start loads the clip through the global
 * resource cache and starts playback, and OnDestroy stops it again.
 */
using UnityEngine;

public class MusicSlot : MonoBehaviour
{

    public AssetBundleType bundleType;
    public string musicPath;
    public bool loop = true;
    AudioClip _music;

    void Start()
    {
        _music = Global.instance.resourcesCache.loadAudioClip(musicPath, bundleType, true);
        Global.instance.soundManager.playMusic(_music, loop);
    }

    void OnDestroy()
    {
        if (Global.instance != null)
        {
            Global.instance.soundManager.stopMusic(_music);
        }
        _music = null;
    }
}
