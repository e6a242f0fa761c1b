/*
 * Loads the per-country SMS table from the shortCodes resource once, caches it sorted by country
 * name, and finds entries by case-insensitive name. LicensManager uses these entries for numbers,
 * message timing and the blocked flag. IsAvailableSmsSending matches the current culture's region
 * name against the table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TouchAlarm.Properties;
using System.Threading;

namespace TouchAlarm
{
    public class SmsInfo
    {
        static List<Country> _chachedCountres;
        public static Country FindCountryByName(String countryName)
        {
            // Returns null when no name matches; a null countryName throws in ToLower.
            return FindCountryByCountry(Countres, countryName);
        }

        static Country FindCountryByCountry(List<Country> countres, String countryName)
        {
            foreach (Country country in countres)
            {
                if (country.FrendlyName.ToLower() == countryName.ToLower())
                {
                    return country;
                }
            }
            return null;
        }
        static void SortCountres(List<Country> countres)
        {
            countres.Sort();
        }
        /// <summary>
        /// Each line holds eight tab-separated fields: name, operators, semicolon-separated
        /// numbers, price with a '.' decimal, currency, SMS body, timeout in seconds and blocked
        /// flag. Lines that fail to split or parse are skipped by the empty catch.
        /// </summary>
        static List<Country> LoadCountres()
        {
            List<Country> res = new List<Country>();

            string[] strarray = TouchAlarm.Properties.Resources.shortCodes.Split('\n');
            NumberFormatInfo format = new NumberFormatInfo();
            format.NumberDecimalSeparator = ".";
            
            foreach (string str in strarray)
            {
                try
                {
                    if (null == str)
                        continue;
                    if (String.IsNullOrEmpty(str.Trim()))
                        continue;

                    string[] vals = str.Split('\t');
                    Country country = new Country();
                    country.FrendlyName = vals[0].Trim();
                    country.Operators = vals[1].Trim();
                    country.Numbers = new List<string>(vals[2].Split(';'));
                    country.Numbers.Sort();
                    country.Price = float.Parse(vals[3], format);
                    country.Currency = vals[4].Trim();
                    country.SmsBody = vals[5].Trim();
                    country.Timeout = int.Parse(vals[6].Trim());
                    country.SMSBlocked = Boolean.Parse(vals[7].Trim());
                    res.Add(country);
                }
                catch {    }
            }

            SortCountres(res);

            return res;
        }

        /// <summary>
        /// Loads the table on first access and returns the same list afterwards, so changes to it
        /// are seen by every later caller.
        /// </summary>
        public static List<Country> Countres
        {
            get
            {
                if (_chachedCountres == null)
                {
                    _chachedCountres = LoadCountres();
                }
                return _chachedCountres;
            }

        }

        public static bool IsAvailableSmsSending()
        {
            // Uses the region's English name, so a match needs FrendlyName to equal it apart from
            // letter case.
            RegionInfo ri = new RegionInfo(CultureInfo.CurrentCulture.LCID);
            string country = ri.EnglishName;

            List<Country> countres = Countres;
                
                
            Country cont = FindCountryByCountry(countres, country);
            return (cont != null);
        }


        public static string PurchasedSmsConditionalSmsText
        {
            get
            {
                return "TouchAlarm:";
            }
        }
    }

    public class Country : IComparable
    {
        public string FrendlyName;
        public float Price;
        public List<string> Numbers;
        public string SmsBody;
        public bool SMSBlocked = true;
        public string Operators;
        public string Currency;
        public int Timeout;

        /// <summary>
        /// Orders by FrendlyName; any non-Country compares equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Country)
            {
                return String.Compare(FrendlyName, ((Country)obj).FrendlyName);
            }
            return 0;
        }
    }

}
