/*
 * Loads a key=value text table for the device language and answers lookups from it through a
 * single instance created on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager
{
    public static LocalizationManager GetInstance {
        get {
            if (_instance == null)
            {
                _instance = new LocalizationManager();
            }
            return _instance;
        }
    }
    private static LocalizationManager _instance;
    private const string chinese = "Chinese";
    private const string english = "English";
    private const string japanese = "Japanese";

    /// <summary>
    /// Set once when the class is first used. Chinese and Simplified Chinese map to Chinese,
    /// Japanese to Japanese and every other language to English; the result is also the name of the
    /// Resources asset that gets loaded.
    /// </summary>
    public static string language = GetLanguage();

    public LocalizationManager() {
        // dic is created by its initializer before this body runs. Lines without '=' are skipped,
        // text after a second '=' is dropped, and a repeated key makes Dictionary.Add throw.
        var texts = Resources.Load<TextAsset>(language).text.Split('\n');
        foreach (var item in texts)
        {
            if (item != null)
            {
                var strs = item.Split('=');
                if (strs.Length < 2)
                {
                    continue;
                }
                dic.Add(strs[0], strs[1]);
            }
        }
     }
    public string GetValue(string key) {
        // A missing key gives null rather than an exception.
        if (!dic.ContainsKey(key))
        {
            return null;
        }
        string str = null;
        dic.TryGetValue(key, out str);
        return str;
    }
    public static string GetLanguage() {

        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            return chinese;
        }
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            return chinese;
        }
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
           return japanese;
        }
        return english;

    }
    Dictionary<string, string> dic = new Dictionary<string, string>();
}
