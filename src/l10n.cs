/*
#if VERSION_1_8
 * Keeps the interface strings for the chosen language in a static table and looks them up by key.
 * Init rebuilds the table from the English file and then from the selected language file, so any
 * key missing from the translation keeps its English text. Each file holds key, tab, value lines.
 * GetString returns the stored text, fills runtime values into a few special keys, and returns an
 * unknown key unchanged, so literal text passes through it as is. GetLanguageList offers every
 * .txt file in the same folder as a language name.
#endif
 * Loads tab-separated key/value text files into one static dictionary and answers lookups from it.
 * Init reads English first and then the file named by SettingManager.Language. The second file
 * overrides any keys it repeats, while English fills the gaps. GetString returns the stored text,
 * a few computed strings, or the key itself when nothing matches. GetLanguageList offers the file
 * names in the same Lang folder as choices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace TouchAlarm
{    
    /// <summary>
    /// Cодержит текст для Локализации
    /// </summary>
    public class l10n
    {
        private static Dictionary<string, string> _constants = new Dictionary<string, string>();

        public static void Init()
        {
            if (_constants != null)
            {
                _constants.Clear();
                _constants = null;
            }
            _constants = new Dictionary<string, string>();

            readLocalizationFromFile(SystemManager.GetProgrammPath() + "\\Lang\\English.txt");
            readLocalizationFromFile(SystemManager.GetProgrammPath() + "\\Lang\\" + TouchAlarm.SettingManager.Language + ".txt");
        }

        private static void readLocalizationFromFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                Dictionary<string, string> newConstants = new Dictionary<string, string>();
                StreamReader f = new StreamReader(filePath);
                string currKey = "";
                string currVal = "";
                while (!f.EndOfStream)
                {
#if VERSION_1_8
                    string[] lines = sr.ReadLine().Split('\t');
                    // A line without a tab continues the pending value on a new line; e.g.
                    // "Hint\tTap" followed by "to stop" yields "Tap\nto stop".
                    if (lines.Length < 2 && !string.IsNullOrEmpty(key + str))
#endif
                    string s = f.ReadLine();
                    string[] parts = s.Split('\t');
                    
                    // A line without a tab continues the pending value on a new line, so
                    // "key\tFirst" followed by "Second" stores "First\nSecond"; one before the first
                    // key is skipped. A line with a tab first saves the pending pair and then starts
                    // a new one; a repeated key keeps its last value.
                    if (parts.Length < 2 && !String.IsNullOrEmpty(currKey + currVal))
                        currVal += "\n" + parts[0];
                    else if (parts.Length > 1)
                    {
                        // Skips the empty starting pair that exists before the first key is read.
                        if (!String.IsNullOrEmpty(currKey + currVal))
                            newConstants[currKey] = currVal;

                        currKey = parts[0].Trim();
                        currVal = parts[1].Trim();
                    }
                }
                f.Close();

                // Saves the last pair, because no later keyed line is left to flush it.
                if (!String.IsNullOrEmpty(currKey + currVal))
                    newConstants[currKey] = currVal;

                // Remove followed by Add lets this file overwrite keys loaded from an earlier file
                // without throwing on duplicates.
                foreach (string key in newConstants.Keys)
                {
                    _constants.Remove(key);
                    _constants.Add(key, newConstants[key]);
                }
            }
            else
#if VERSION_1_8
                    {
                        // On the first pass the key and value are both empty, so nothing is
                        // stored; each entry is saved when the next key line starts, and the last
                        // one after the loop. A line without a tab before the first key is skipped,
                        // and a repeated key keeps its last value.
                        if (lines.Length < 2)
                            continue;
                        if (!string.IsNullOrEmpty(key + str))
                            dico[key] = str;
                        key = lines[0].Trim();
                        str = lines[1].Trim();
                    }
                }
                sr.Close();
                if (!string.IsNullOrEmpty(key + str))
                    dico[key] = str;
                foreach (string k in dico.Keys)
                {
                    // Removing before adding lets a later file override a key loaded from English.
                    _constants.Remove(k);
                    _constants.Add(k, dico[k]);
                }

            }
            else
            {
#endif
                Loger.writeToLog("Language not found:" + filePath);
        }

        public static string GetString(string param)
        {
            if (param == null)
            {
                return "";
            }

            if (param == "memoAbout")
            {
                return _constants["prodName"] + " " + (LicensManager.Registred ? GetString("Pro") : GetString("Free")) + "\n" + SettingManager.Version;
            }

            // memoUpdate is a format string whose {0} receives the version published on the site.
            if (param == "memoUpdate" && _constants.ContainsKey(param))
            {
                return string.Format(_constants[param], SettingManager.VersionOnSite);
            }

            // Uses the price and currency of the country whose friendly name equals the current
            // culture's English region name, ignoring case; with no match, the arguments "5" and
            // "$" are used instead.
            if (param == "regBySms" && _constants.ContainsKey(param))
            {
                RegionInfo reginfo = new RegionInfo(CultureInfo.CurrentCulture.LCID);
                string country = reginfo.EnglishName;
                foreach (Country c in SmsInfo.Countres)
                {
                    if (country.ToLower() == c.FrendlyName.ToLower())
                    {
                        return string.Format(_constants[param], c.Price.ToString(), c.Currency);
                    }
                }

                return string.Format(_constants[param], "5", "$");
            }

            if (_constants.ContainsKey(param))
            {
                return _constants[param];
            }
            // Unknown keys come back unchanged, so the caller still gets displayable text.
            return param;
        }

        public static List<string> GetLanguageList()
        {
            List<string> langList = new List<string>();
            DirectoryInfo di = new DirectoryInfo(SystemManager.GetProgrammPath() + "\\Lang");
            FileInfo[] fi = di.GetFiles("*.txt");
            foreach (FileInfo f in fi)
            {                
                // Keeps only the file name without .txt, the same name Init appends .txt to.
                langList.Add(Path.GetFileNameWithoutExtension(f.FullName));
            }
            return langList;
        }
    }
}
