/*
 * On Awake, points each reference atlas at the real atlas for the current screen definition.
 */
using UnityEngine;

public class LoadAtlas : MonoBehaviour
{
    public UIAtlas[] referenceAtlases;

	void Awake() {
		foreach (UIAtlas atlas in referenceAtlases)
        {
            if (atlas.name == "downloading_atlas_reference")
            {
                // Uses the name of the current replacement, so one must already be assigned.
                string path = "atlases/_" + ResolutionHelper.getDefinition() + "/" + atlas.replacement.name;
                GameObject go = Resources.Load(path, typeof(GameObject)) as GameObject;

                atlas.replacement = go.GetComponent<UIAtlas>();
            }
            else
            {
                string path = "_" + ResolutionHelper.getDefinition() + "/atlases/";
                // Names must contain _reference, or IndexOf returns -1 and Substring throws;
                // ui_reference becomes ui.
                string atlasName = atlas.name.Substring(0, atlas.name.IndexOf("_reference"));
                UIAtlas replacement = Global.instance.resourcesCache.loadAtlas(path, atlasName, Extinsions.getAssetBundleType(atlasName));

                atlas.replacement = replacement;
            }
        }
	}
}
