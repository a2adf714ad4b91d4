using UnityEngine;

public static class NGUILocalizator
{
    // Every label under the object whose text is a "#key" gets the key's text.
    public static void LocalizeUILabels(GameObject go)
    {
        foreach (UILabel label in go.GetComponentsInChildren<UILabel>(true))
        {
            if (label.text != null && label.text.StartsWith("#"))
            {
                label.text = LocDB.Get(label.text);
            }
        }
    }
}
