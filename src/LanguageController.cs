/*
 * Looks up UI text by key in a static table and picks the Russian or English entry from the
 * device's system language.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour {

    public class Trans
    {
        public string code;
        public string[] val;

        public Trans(string code, string[] val)
        {
            this.code = code;
            this.val = val;
        }
       
    }

    public static Trans[] translations = new Trans[]
    {
            new Trans("unity_failed", new string[]{"Не удалось загрузить видео. Проверьте соединение с интернетом", "Failed to load the video. Check internet connection" }),
            new Trans("share", new string[]{"Мое время: ", "My score: " }),
            new Trans("app_name", new string[]{" Кубик Рубика 3D Пазл ", " Rubic's Cude 3D Puzzle " })
    };

    public static string GetString(string s)
    {
        for (int i = 0; i < translations.Length; i++)
        {
            // The search is linear and the first matching code wins, so a later duplicate key is
            // never reached.
            if (translations[i].code == s)
            {
                // Index 0 holds Russian and index 1 English; every system language other than
                // Russian gets English.
                if (Application.systemLanguage == SystemLanguage.Russian)
                    return translations[i].val[0];
                else
                    return translations[i].val[1];
            }
        }
        // An unknown key comes back unchanged, so a missing entry shows the key itself.
        return s;
    }
}
