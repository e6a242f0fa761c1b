/*
 * Tracks the trial start date, serial key and SMS activation progress, and persists them as one
 * encrypted record in the current user's registry. Init builds the key material and an eight-digit
 * hex activation code from the device ID, then calls LoadInf, which overwrites the in-memory
 * defaults from the stored record or writes a fresh one. Every state change (serial accepted, SMS
 * started or sent) calls StoreInf so the registry copy matches the static fields. IsLock combines
 * the seven-day trial with the registration check.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using TouchAlarm.Forms;
using TouchAlarm.Properties;
using System.Windows.Forms;

namespace TouchAlarm
{
    public partial class LicensManager
    {
        /// <summary>
        /// Key and IV for the registry record; must be set before LoadInf or StoreInf runs.
        /// </summary>
        static KeyInfo internalKey;
        static KeyInfo externalKey;

        static DateTime _startDate;
        static string _serialKey;
        static string _activationKey;
        static Byte[] _activationKeyBytes;
        static string _oldActivationKey;
        static Byte[] _oldActivationKeyBytes;

        /// <summary>
        /// Must run before any other member, since every stored read and write depends on the keys
        /// and dates it sets.
        /// </summary>
        public static void Init()
        {
            HashAlgorithm sha = new SHA1CryptoServiceProvider();
            _startDate = DateTime.Now;
            // 24 bytes is a full TripleDES key and 8 bytes is its block and IV size.
            int hashSize = 24;
            int keySize = 8;
            externalKey = new KeyInfo();
            externalKey.FirstPart = StrHexBytesToBytes("<EXTERNAL_KEY_HEX>",
                hashSize);
            externalKey.SecondPart = StrHexBytesToBytes("<EXTERNAL_IV_HEX>",
                keySize);

            internalKey = new KeyInfo();
            string str = "<INTERNAL_IV_PASSPHRASE>";
            // Without the product's key the trial data is kept under a key derived from the
            // placeholder, so the trial start date still persists.
            internalKey.FirstPart = StrHexBytesToBytes("<INTERNAL_KEY_HEX>",
                hashSize) ?? StringToKeyVal("<INTERNAL_KEY_HEX>", sha, 16);
            internalKey.SecondPart = StringToKeyVal(str, sha, keySize);

            _startDate = DateTime.Now;
            _serialKey = "";
            Encoding enc = Encoding.UTF8;
            // SHA-1 gives 20 bytes, so step is 5 and bytes 0, 5, 10 and 15 form the 4-byte code,
            // shown as 8 hex digits.
            byte[] buffer = enc.GetBytes(ActivationKey.ToLower());
            byte[] temp = sha.ComputeHash(buffer);
            int len = 4;
            int step = temp.Length / len;
            _activationKeyBytes = new byte[len];
            _activationKey = String.Empty;
            for (int i = 0; i < _activationKeyBytes.Length; i++)
            {
                _activationKeyBytes[i] = temp[i * step];
                _activationKey += _activationKeyBytes[i].ToString("X2");
            }


            // Same derivation from the older device ID, kept alongside the current one.
            buffer = enc.GetBytes(DeviceID.DeviceID.GetOldDeviceID().ToLower());
            temp = sha.ComputeHash(buffer);
            len = 4;
            step = temp.Length / len;
            _oldActivationKeyBytes = new byte[len];
            _oldActivationKey = String.Empty;
            for (int i = 0; i < _oldActivationKeyBytes.Length; i++)
            {
                _oldActivationKeyBytes[i] = temp[i * step];
                _oldActivationKey += _oldActivationKeyBytes[i].ToString("X2");
            }


            // Replaces the start date and other fields with stored values, or stores the current
            // ones when none exist.
            LoadInf();

        }


        /// <summary>
        /// Re-checks the stored serial on each read through CheckSerial rather than caching a
        /// result.
        /// </summary>
        public static bool Registred
        {
            get
            {
                return CheckSerial(_serialKey);
            }
        }
        public static string ActivationKey
        {
            get
            {
                if (!String.IsNullOrEmpty(DeviceID.DeviceID.GetDeviceID()))
                {
                    return DeviceID.DeviceID.GetDeviceID().Trim();
                }
                return DeviceID.DeviceID.GetOldDeviceID().Trim();
            }
        }
        /// <summary>
        /// Only a serial that passes CheckSerial is kept and written to the registry; a rejected
        /// one leaves state unchanged.
        /// </summary>
        public static bool SetSerialKey(string value)
        {
            if (CheckSerial(value))
            {
                _serialKey = value;
                StoreInf();
                return true;

            }
            return false;
        }
        public static bool IsLock
        {
            get
            {
    
                    // True once the trial has ended and no accepted serial is stored.
                    return TrialPeriodIsLeft() && !Registred;
              
            }
        }

        public static bool TrialPeriodIsLeft()
        {
            // Returns true once the start date plus TrialDaysCount lies before now, i.e. when the
            // trial has ended.
            return _startDate.AddDays(TrialDaysCount) < DateTime.Now;
        }

        private static string ClearSerial(string value)
        {
            string res = value.Replace("-", "").Trim();
            res = res.Replace(" ", "");
            res = res.Replace("\0", "");
            return res;
        }
        /// <summary>
        /// Joins six fields with newlines (start ticks, serial, country, sending flag, sent count,
        /// last SMS ticks), encrypts them with zero padding and stores the ciphertext as hex.
        /// </summary>
        static void StoreInf()
        {
            SymmetricAlgorithm alg = new TripleDESCryptoServiceProvider();
            alg.Padding = PaddingMode.Zeros;
            ICryptoTransform transform = alg.CreateEncryptor(internalKey.FirstPart, internalKey.SecondPart);
            string inf = string.Empty;
            String keyValue = _startDate.Ticks.ToString();
            inf = keyValue + "\n"
                + _serialKey + "\n"
                + _country + "\n"
                + _sendingSMS.ToString() + "\n"
                + _sentSMS.ToString() + "\n"
                + _sendSmsDate.Ticks.ToString();
            MemoryStream strm = new MemoryStream();
            CryptoStream cStream = new CryptoStream(strm, transform, CryptoStreamMode.Write);

            Encoding enc = Encoding.Default;
            byte[] cryptedText = enc.GetBytes(inf);
            cStream.Write(cryptedText, 0, cryptedText.Length);
            cStream.Flush();
            cStream.Close();


            RegistryKey curkey = Registry.CurrentUser.CreateSubKey(_regKey);
            curkey.SetValue(_regValue, BytesToStrHexBytes(strm.ToArray()), RegistryValueKind.String);
            curkey.Close();

            strm.Close();
        }

        /// <summary>
        /// Any failure, such as an undecryptable value or an unparsable field, is swallowed and
        /// leaves the current in-memory values in place.
        /// </summary>
        static void LoadInf()
        {
            try
            {
                SymmetricAlgorithm alg = new TripleDESCryptoServiceProvider();
                alg.Padding = PaddingMode.Zeros;
                int keySize = alg.KeySize / 8;
                int blockSize = alg.BlockSize / 8;

                alg.Key = internalKey.FirstPart;
                alg.IV = internalKey.SecondPart;


                Encoding enc = Encoding.UTF8;


                alg.Padding = PaddingMode.Zeros;

                RegistryKey curkey = Registry.CurrentUser.CreateSubKey(_regKey);
                string str = (string)curkey.GetValue(_regValue);
                // No stored record yet: writing the current state here fixes the trial start date
                // at this first run.
                if (String.IsNullOrEmpty(str))
                {
                    StoreInf();
                    return;
                }
                byte[] data = StrHexBytesToBytes(str);
                curkey.Close();
                
                byte[] text = Decrypt(data, alg);
                // Zero padding leaves trailing NUL characters after decryption, which is why every
                // field has "\0" removed before parsing.
                string res = enc.GetString(text, 0, text.Length);
                string[] rds = res.Split('\n');
                _startDate = new DateTime(Int64.Parse(rds[0].Replace("\0", "")));
                // Fields beyond the start date are optional, so a shorter record keeps the
                // defaults for the missing ones.
                if (rds.Length > 1)
                {
                    _serialKey = rds[1].Replace("\0", "");
                }
                if(rds.Length>2)
                {
                    _country = rds[2].Replace("\0", "");
                }
                if (rds.Length > 3)
                {
                    _sendingSMS = Boolean.Parse(rds[3].Replace("\0", ""));
                }

                if (rds.Length > 4)
                {
                    _sentSMS = Int32.Parse(rds[4].Replace("\0", ""));
                }

                if (rds.Length > 5)
                {
                    _sendSmsDate=  new DateTime( Int64.Parse(rds[5].Replace("\0", "")));
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// Decrypts by reading the CryptoStream one byte at a time until it reports -1, collecting
        /// the plaintext in memory.
        /// </summary>
        private static byte[] Decrypt(byte[] Cypher, SymmetricAlgorithm key)
        {

            MemoryStream DataStream = new MemoryStream(Cypher);
            CryptoStream CryptoStream = new CryptoStream(DataStream, key.CreateDecryptor(), CryptoStreamMode.Read);
            MemoryStream res = new MemoryStream();
            int c = 0;
            while ((c = CryptoStream.ReadByte()) != -1)
            {
                res.WriteByte((byte)c);
            }
            CryptoStream.Close();
            DataStream.Close();
            return res.ToArray();

        }

        /// <summary>
        /// Takes the first size bytes of the hash of str; with SHA-1 that allows at most 20.
        /// </summary>
        static Byte[] StringToKeyVal(string str, HashAlgorithm hasAlg, int size)
        {
            byte[] code = Encoding.UTF8.GetBytes(str);
            byte[] buab = hasAlg.ComputeHash(code);
            byte[] val = new byte[size];
            for (int i = 0; i < val.Length; i++)
            {
                val[i] = buab[i];
            }
            return val;
        }

        /// <summary>
        /// Registry location under HKEY_CURRENT_USER holding the encrypted record as a hex string.
        /// </summary>
        private static string _regKey = @"System\State\Shell\WCELoad";
        private static string _regValue = "registry";
        private static string _country = "none";
        private static bool _sendingSMS = false;
        private static int _sentSMS = 0;
        private static DateTime _sendSmsDate = DateTime.MinValue;
        private static string BytesToStrHexBytes(Byte[] hb)
        {
            string str = "";
            for (int i = 0; i < hb.Length; i++)
            {
                str += hb[i].ToString("X2");
            }
            return str;
        }
        private static byte[] StrHexBytesToBytes(string value)
        {
            return ByteConverter.StrHexBytesToBytes(value);
        }
        private static byte[] StrHexBytesToBytes(string value, int maxLen)
        {
            // The product's keys are not in these sources: a "<...>" placeholder gives no key,
            // so no serial can be checked and the copy stays unregistered.
            if (value.StartsWith("<"))
            {
                return null;
            }
            return ByteConverter.StrHexBytesToBytes(value, maxLen);
        }


        static int TrialDaysCount
        {
            get { return 7; }
        }

        #region "SMS"

    

        /// <summary>
        /// Returns false for an unknown country without touching state; otherwise resets the count
        /// and stores the choice before sending.
        /// </summary>
        public static bool StartSendSMS(string CountryName, PurchasedSmsReservedHandler handler)
        {
            Country country = SmsInfo.FindCountryByName(CountryName);
            if (country == null)
            {
                return false;
            }

            _country = CountryName;

            _sendingSMS = true;
            _sentSMS = 0;
            _sendSmsDate = DateTime.Now;
            // Stored before the send so the chosen country and sending flag persist even if the
            // request throws.
            StoreInf();

            try
            {
                // The current count is passed with the request; only a request that returns
                // normally increments and stores it.
                SMSManager.SendActivationReguest(handler, country,_sentSMS);
                _sentSMS++;
                StoreInf();
                return true;
            }
            catch
            {
            }
            return false;
        }


        /// <summary>
        /// False when the stored country is unknown, which covers the default "none".
        /// </summary>
        public static bool SMSBlocked
        {
            get
            {
                Country country = SmsInfo.FindCountryByName(_country);
                if (country == null)
                {
                    return false;
                }
                return country.SMSBlocked;
 
            }
        }

        /// <summary>
        /// Sends the next activation SMS only while fewer than the country's number count have gone
        /// out and its timeout has passed.
        /// </summary>
        public static bool SendSmsIfRequire()
        {
            Country country = SmsInfo.FindCountryByName(_country);
            if (country == null)
            {
                return false;
            }
            if(country.Numbers.Count <= _sentSMS)
            {
                return false;

            }


            // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds; Abs keeps a clock
            // moved backwards from giving a negative wait. E.g. 90 s since the last send with
            // Timeout 120 returns false.
            long timeout = (Math.Abs(DateTime.Now.Ticks - _sendSmsDate.Ticks) / 10000000) ;

            if (timeout < country.Timeout)
            {
                return false;
            }
            // The time is stored before the attempt, so a failed send still waits a full timeout
            // before retrying.
            _sendSmsDate = DateTime.Now;
            StoreInf();
           
            try
            {
                SMSManager.SendActivationReguest(null, country, _sentSMS);
                _sentSMS++;
                StoreInf();
                return true;
            }
            catch
            {

            }
            return false;
        }
        #endregion        
    }


}
