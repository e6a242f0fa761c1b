/*
 * Keeps the interface strings for the chosen language in a static table and looks them up by key.
 * Init rebuilds the table from the English file and then from the selected language file, so any
 * key missing from the translation keeps its English text. Each file holds key, tab, value lines.
 * GetString returns the stored text, fills runtime values into a few special keys, and returns an
 * unknown key unchanged, so literal text passes through it as is. GetLanguageList offers every
 * .txt file in the same folder as a language name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TouchAlarm
{
    public class l10n
    {
        static Dictionary<string, string> _constants = new Dictionary<string, string>();

        public static void Init()
        {
            if (_constants != null)
            {
                _constants.Clear();
                _constants = null;
            }
            _constants = new Dictionary<string, string>();

            readLocalizationFromFile(SystemManager.GetProgrammPath() + @"\Lang\English.txt");
            readLocalizationFromFile(SystemManager.GetProgrammPath() + @"\Lang\" + SettingManager.Language + ".txt");
        }

        static void readLocalizationFromFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                Dictionary<string, string> dico = new Dictionary<string, string>();
                StreamReader sr = new StreamReader(filePath);
                string key = "";
                string str = "";
                while (sr.EndOfStream == false)
                {
                    string[] lines = sr.ReadLine().Split('\t');
                    // A line without a tab continues the pending value on a new line, but only
                    // once an entry has been stored; e.g. "Hint\tTap" followed by "to stop" yields
                    // "Tap\nto stop" if an earlier entry exists.
                    if (lines.Length < 2 && dico.Count > 0)
                    {
                        str += "\n" + lines[0];
                    }
                    else
                    {
                        // On the first pass the key and value are both empty, so nothing is
                        // stored; each entry is saved when the next key line starts, and the last
                        // one after the loop.
                        if (!string.IsNullOrEmpty(key + str))
                            dico.Add(key, str);
                        key = lines[0].Trim();
                        str = lines[1].Trim();
                    }
                }
                sr.Close();
                if (!string.IsNullOrEmpty(key + str))
                    dico.Add(key, str);
                foreach (string k in dico.Keys)
                {
                    // Removing before adding lets a later file override a key loaded from English.
                    _constants.Remove(k);
                    _constants.Add(k, dico[k]);
                }

            }
            else
            {
                Loger.writeToLog("Language not found:" + filePath);
            }
        }

        public static string GetString(string param)
        {
            if (param == null)
                return "";

            if (param == "memoAbout")
                return _constants["prodName"] + " " + (LicensManager.Registred ? GetString("Pro") : GetString("Free")) +
                    "\n" + SettingManager.Version;

            if (param == "memoUpdate" && _constants.ContainsKey(param))
                return string.Format(_constants[param], SettingManager.VersionOnSite);

            if (param == "regBySms" && _constants.ContainsKey(param))
            {
                System.Globalization.RegionInfo regionInfo = new System.Globalization.RegionInfo(System.Globalization.CultureInfo.CurrentCulture.LCID);
                string country = regionInfo.EnglishName;

                foreach (Country c in SmsInfo.Countres)
                {
                    // The region's English name is compared case-insensitively with each country's
                    // name; the first match supplies the price and currency.
                    if (country.ToLower() == c.FrendlyName.ToLower())
                    {
                        return String.Format(_constants[param], c.Price.ToString(), c.Currency);
                    }
                }

                return String.Format(_constants[param], "5", "$");
            }

            if (_constants.ContainsKey(param))
                return _constants[param];
            else
                return param;
        }

        public static List<string> GetLanguageList()
        {
            List<string> list = new List<string>();

            DirectoryInfo dirInfo = new DirectoryInfo(SystemManager.GetProgrammPath() + @"\Lang");
            FileInfo[] files = dirInfo.GetFiles("*.txt");

            foreach (FileInfo file in files)
            {
                list.Add(System.IO.Path.GetFileNameWithoutExtension(file.FullName));
            }

            return list;
        }
    }
}
