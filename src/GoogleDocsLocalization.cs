/*
 * Loads localized text from the "Localization", "Tip" and "Man" sheets into one key-to-text
 * dictionary, picking the value column by finding the device's system language in the `languages`
 * list. The Instance property finds the object named "Localization" and loads the data on first
 * access. Get falls back to the key itself, and Refresh re-reads every configured document before
 * reloading and telling two panels to update.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleDocsLocalization : MonoBehaviour {
    private static GoogleDocsLocalization instance = null;
    public static GoogleDocsLocalization Instance {
        get {
            if (instance == null) {
                instance = GameObject.Find("Localization").GetComponent<GoogleDocsLocalization>();
                instance.UpdateData();
            }

            return instance;
        }
    }

    // from 0 to 2
    private int currentLanguage = 0;
    public List<string> languages = new List<string>();

    // key, value
    public Dictionary<string, string> values = new Dictionary<string, string>();

    public bool IsKorean {
        get {return currentLanguage == 1;}
    }

    void Start()
    {
    }

    public void UpdateData()
    {
        // Application.systemLanguage.ToString() gives the enum name, so a list holding "Korean" at
        // index 1 makes IsKorean true; any name not in the list gives -1 and falls back to index
        // 2.
        currentLanguage = languages.IndexOf(Application.systemLanguage.ToString());
        if (currentLanguage == -1) {
            currentLanguage = 2;
        }

        // Assigning a new dictionary discards all earlier entries, so each call rebuilds the Tip
        // and Man entries from scratch.
        values = GoogleDocAPI.GetDictionary<string, string>("Localization", new GDCellDictionaryRange(new GDCellRange("A2", GDRanageDirection.Collumn), currentLanguage, 0), 0);

        //tip language
        var tipDic = GoogleDocAPI.GetDictionary<string, string>("Tip", new GDCellDictionaryRange(new GDCellRange("A2", GDRanageDirection.Collumn), currentLanguage, 0), 0);
        foreach (string key in tipDic.Keys) {
            // Dictionary.Add throws if a Tip or Man key already exists, which stops the load
            // partway.
            values.Add(key, tipDic[key]);
        }

        //man language
        var manDic = GoogleDocAPI.GetDictionary<string, string>("Man", new GDCellDictionaryRange(new GDCellRange("A2", GDRanageDirection.Collumn), currentLanguage, 0), 0);
        foreach (string key in manDic.Keys) {
            values.Add(key, manDic[key]);
        }
    }

    public string Get(string key)
    {
        if (!values.ContainsKey(key)) {
            // A missing key is returned unchanged so the caller still has text to show.
            return key;
        }

        return values[key];
    }

    void Refresh() {
        foreach (var doc in GoogleDocConnectorSettings.Instance.docs) {
            // The sheet data is re-read before UpdateData so the reload sees the fresh values.
            GoogleDocReader.RetivePublicSheetData(doc, false);
        }
        UpdateData();

        SkillPanel.Instance.UpdateData();
        GiftPanel.Instance.UpdateData();
    }

    public void Quit() {
        Application.Quit();
    }
}
