/*
 * Coroutine that downloads a video once into persistentDataPath. It picks the HD or SD base path,
 * reports progress each frame and reports errors by the caller's id.
 */
using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

public class AssetBundleLoader
{
    public static IEnumerator loadVideo (string filename, int id, Action<float, int> onProgressUpdate, Action<int, string> onError)
    {
        // An already saved file ends the coroutine after one frame with no callbacks.
        if (File.Exists(Application.persistentDataPath + "/" + filename))
        {
            yield return null;
        }
        else
        {
            string path = string.Empty;

            if (ResolutionHelper.getDefinition() == "HD")
            {
                path = Global.instance.hdVideoPath;
            }
            else
            {
                path = Global.instance.sdVideoPath;
            }

            WWW download = new WWW(path + filename);

            // Both callbacks are optional; null ones are skipped.
            while (!download.isDone)
            {
                if (onProgressUpdate != null)
                {
                    onProgressUpdate(download.progress, id);
                }

                yield return null;
            }

            // Success has no callback; the saved file and the end of the coroutine signal it. On
            // error nothing is written, so the next call downloads again.
            if (string.IsNullOrEmpty(download.error))
            {
                File.WriteAllBytes(Application.persistentDataPath + "/" + filename, download.bytes);
                download.Dispose();

                download = null;
            }
            else
            {
                if (onError != null)
                {
                    onError(id, download.error);
                }

                Debug.LogError("Error loading video " + filename + " from " + path + ". Error : " + download.error);

                download.Dispose();
            }
        }
    }

}
