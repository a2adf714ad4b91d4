using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

// The localisation table (Resources "Localization": the texts by key, EN and, for each other language, the
// texts that differ).
// A key without a text is its own text.
public class LocDB
{
    private static LocDB _instance;

    public string curLangID;

    private Dictionary<string, string> _texts = new Dictionary<string, string>();

    public static LocDB Instance()
    {
        if (_instance == null)
        {
            _instance = new LocDB();
        }
        return _instance;
    }

    private LocDB()
    {
        curLangID = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? "RU" : "EN";
        TextAsset table = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
        if (table == null)
        {
            Debug.LogError("Localization table not found");
            return;
        }
        JObject languages = JObject.Parse(table.text);
        // The EN texts, and the current language's texts over them.
        foreach (string lang in new[] { "EN", curLangID })
        {
            foreach (var p in ((JObject)languages[lang]).Properties())
            {
                _texts[p.Name] = (string)p.Value;
            }
        }
    }

    public static string Get(string key)
    {
        string text;
        return key != null && Instance()._texts.TryGetValue(key, out text) ? text : key;
    }
}
