using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System;
using Microsoft.Win32;
using System.Globalization;
using DeviceID;

namespace TouchAlarm
{
	public partial class LicensManager
	{
#if VERSION_1_8
		/// <summary>
		/// Инициализация менеджера лицензирования. Вызывается каждый раз при старте.
		/// </summary>
		public static void Init()
		{
			HashAlgorithm hasAlg = new SHA1CryptoServiceProvider();

			//Заполнение переменной _startDay для демо-режима
			_startDate = DateTime.Now;

			//Подготовка ключей к работе	
			int ExternalKey1Size = 24;
			int ExternalKey2Size = 8;

			externalKey = new KeyInfo();
			externalKey.FirstPart = StrHexBytesToBytes(
					"EXTERNAL_KEY_FIRST_PART_HEX_PLACEHOLDER", 
					ExternalKey1Size
					);
			externalKey.SecondPart = StrHexBytesToBytes("EXTERNAL_KEY_SECOND_PART_HEX_PLACEHOLDER", 
				ExternalKey2Size
				);

			internalKey = new KeyInfo();
			string idString = "INTERNAL_KEY_SEED_PLACEHOLDER";
			internalKey.FirstPart            = StrHexBytesToBytes(
				"INTERNAL_KEY_FIRST_PART_HEX_PLACEHOLDER",
				ExternalKey1Size
				);
			internalKey.SecondPart = StringToKeyVal(idString, hasAlg, ExternalKey2Size);

			_startDate = DateTime.Now;
			_serialKey = "";

			//Получение закодированного идентификатора устройства
			Encoding enc = Encoding.UTF8;
			byte[] deviceID = enc.GetBytes(ActivationKey.ToLower());
			byte[] coddeDeviceID = hasAlg.ComputeHash(deviceID);
			int bitCount = 4;
			int lane = coddeDeviceID.Length / bitCount;
			_activationKeyBytes = new byte[bitCount];
			_activationKey = string.Empty;
			for (int i = 0; i < _activationKeyBytes.Length; i++)
			{
				_activationKeyBytes[i] = coddeDeviceID[i * lane];
				_activationKey += _activationKeyBytes[i].ToString("X2");
			}

			deviceID = enc.GetBytes(DeviceID.DeviceID.GetOldDeviceID().ToLower());
			coddeDeviceID = hasAlg.ComputeHash(deviceID);
			bitCount = 4;
			lane = coddeDeviceID.Length / bitCount;
			_oldActivationKeyBytes = new byte[bitCount];
			_oldActivationKey = string.Empty;
			for (int i = 0; i < _oldActivationKeyBytes.Length; i++)
			{
				_oldActivationKeyBytes[i] = coddeDeviceID[i * lane];
				_oldActivationKey += _oldActivationKeyBytes[i].ToString("X2");
			}

			//Загрузка данных из реестра
			LoadInf();
		}

		/// <summary>
		/// Заполнен ли серийный номер?
		/// </summary>
		public static bool Registred
		{
			get
			{
				return CheckSerial(_serialKey);
			}
		}

		/// <summary>
		/// Код активации. Показывается пользователю.
		/// </summary>
		public static string ActivationKey
		{
			get
			{
				if (!string.IsNullOrEmpty(DeviceID.DeviceID.GetDeviceID()))
				{
					return DeviceID.DeviceID.GetDeviceID().Trim();
				}
				return DeviceID.DeviceID.GetOldDeviceID().Trim();
			}
		}

		/// <summary>
		/// Заполнить серийный номер (лицензионный ключ)
		/// </summary>
		/// <param name="value">Серийный номер</param>
		/// <returns>Удалось ли изменить серийный номер</returns>
		public static bool SetSerialKey(string value)
		{
			if (CheckSerial(value))
			{
				_serialKey = value;
				//Загрузка данных в реестр
				StoreInf();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Заблокирована ли программа?
		/// </summary>
		public static bool IsLock
		{
			get
			{
				return TrialPeriodIsLeft() && (!Registred);
			}
		}

		/// <summary>
		/// Проверка, истек ли период демо-версии 
		/// </summary>
		/// <returns> Истек ли </returns>
		public static bool TrialPeriodIsLeft()
		{
			return (_startDate.AddDays(TrialDaysCount) < DateTime.Now);
		}

		
#endif

		private static bool CheckSerial(string value)
		{
			string serialClear = ClearSerial(value);
			if (string.IsNullOrEmpty(serialClear))
				return false;
			try
			{
				//Алгоритм дешифрации установки лицензии 
				TripleDES des = new TripleDESCryptoServiceProvider();
				des.Key = externalKey.FirstPart;
				des.IV = externalKey.SecondPart;
				des.Padding = PaddingMode.Zeros;

				byte[] serialByte = StrHexBytesToBytes(serialClear);
				byte[] serialDeCodedByte = Decrypt(serialByte, des);

				//Проверка серийного номера на соответствие новому коду
				bool matches = true;
				for (int i = 0; i < _activationKeyBytes.Length; i++)
				{
					if (_activationKeyBytes[i] != serialDeCodedByte[i])
						matches = false;
				}
				if (matches)
					return true;
				//Проверка серийного номера на соответствие старому коду
				for (int i = 0; i < _oldActivationKeyBytes.Length; i++)
				{
					if (_oldActivationKeyBytes[i] != serialDeCodedByte[i])
						return false;
				}
				return true;
			}
			catch
			{
			}
			return false;
		}

#if VERSION_1_8
		private static string ClearSerial(string value)
		{
			string
				serialClear = value.Replace("-", "").Trim();
			serialClear = serialClear.Replace(" ", "");
			serialClear = serialClear.Replace("\0", "");
			return serialClear;
		}

		private static void StoreInf()
		{
			System.Security.Cryptography.TripleDES tripleDES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
			tripleDES.Padding = System.Security.Cryptography.PaddingMode.Zeros;

			ICryptoTransform cryptoTransform = tripleDES.CreateEncryptor(internalKey.FirstPart, internalKey.SecondPart);
			string str = string.Empty;

			str = _startDate.Ticks.ToString() + "\n" +
				_serialKey + "\n" +
				_country + "\n" +
				_sendingSMS + "\n" +
				_sentSMS + "\n" +
				_sendSmsDate.Ticks;

			MemoryStream msEncryptedData = new MemoryStream();

			CryptoStream encryptionStream = new CryptoStream(msEncryptedData, cryptoTransform, CryptoStreamMode.Write);
			Encoding enc = Encoding.Default;
			byte[] dataBytes = enc.GetBytes(str);
			encryptionStream.Write(dataBytes, 0, dataBytes.Length);
			encryptionStream.Flush();
			encryptionStream.Close();

			//Сохранение в реестре
			Microsoft.Win32.RegistryKey regValue = Registry.CurrentUser.CreateSubKey(_regKey);
			byte[] s = msEncryptedData.ToArray();

			regValue.SetValue(_regValue, BytesToStrHexBytes(s), RegistryValueKind.String);
			regValue.Close();
			msEncryptedData.Close();
		}

		private static void LoadInf()
		{
			try
			{

				//Алгоритм дешифрации
				TripleDES des = new TripleDESCryptoServiceProvider();
				des.Padding = PaddingMode.Zeros;

				int keySize = des.KeySize / 8;
				int blockSize = des.BlockSize / 8;

				des.Key = internalKey.FirstPart;
				des.IV = internalKey.SecondPart;

				Encoding enc = System.Text.Encoding.UTF8;
				des.Padding = PaddingMode.Zeros;

				Microsoft.Win32.RegistryKey regValue = Registry.CurrentUser.CreateSubKey(_regKey);
				string hexData = (string)regValue.GetValue(_regValue);
				if (string.IsNullOrEmpty(hexData)) // первый раз приложение запущено
				{
					StoreInf();
					return;
				}
				byte[] cryptData = StrHexBytesToBytes(hexData);
				regValue.Close();

				byte[] decrData = Decrypt(cryptData, des);

				string decodedString = enc.GetString(decrData, 0, decrData.Length);

				string[] decrDatas = decodedString.Split('\n');

				_startDate = new DateTime(long.Parse(decrDatas[0].Replace("\0", "")));
				if (decrDatas.Length > 1)
					_serialKey = decrDatas[1].Replace("\0", "");
				if (decrDatas.Length > 2)
					_country = decrDatas[2].Replace("\0", "");
				if (decrDatas.Length > 3)
					_sendingSMS = bool.Parse(decrDatas[3].Replace("\0", ""));
				if (decrDatas.Length > 4)
					_sentSMS = int.Parse(decrDatas[4].Replace("\0", ""));
				if (decrDatas.Length > 5)
					_sendSmsDate = new DateTime(long.Parse(decrDatas[5].Replace("\0", "")));
			}
			catch
			{
#endif
	}
}
#if VERSION_1_8

		//Расшифровка
		private static byte[] Decrypt(byte[] Cypher, SymmetricAlgorithm key)
		{
			MemoryStream memSource = new MemoryStream(Cypher); 
			CryptoStream stcrDec = 
				new CryptoStream(memSource, key.CreateDecryptor(), CryptoStreamMode.Read);
			MemoryStream memDest = new MemoryStream();
			int data = 0;
			while ((data = stcrDec.ReadByte()) != -1)
				memDest.WriteByte((byte)data);
			stcrDec.Close(); 
			memSource.Close(); 
			return memDest.ToArray(); 
		}

		private static byte[] StringToKeyVal(string str, HashAlgorithm hasAlg, int size)
		{
			byte[] b1 = System.Text.Encoding.UTF8.GetBytes(str);
			//Computes the hash value for the specified byte array
			byte[] b2 = hasAlg.ComputeHash(b1);
			byte[] b3 = new byte[size];
			for (int i = 0; i < b3.Length; i++)
				b3[i] = b2[i];
			return b3;
		}
		private static string BytesToStrHexBytes(byte[] hb)
		{
			string strRet = "";

			for (int i = 0; i < hb.Length; i++)
			{
				strRet = strRet + hb[i].ToString("X2");
			}
			return strRet;
		}
		private static byte[] StrHexBytesToBytes(string value)
		{
			return ByteConverter.StrHexBytesToBytes(value);
		}
		private static byte[] StrHexBytesToBytes(string value, int maxLen)
		{
			return ByteConverter.StrHexBytesToBytes(value, maxLen);
		}
		//Количество дней демо-режима
		private static int TrialDaysCount
		{
			get
			{
				return 7;
			}
		}

		public static bool StartSendSMS(string CountryName, PurchasedSmsReservedHandler handler)
		{
			Country country = SmsInfo.FindCountryByName(CountryName);
			if (country == null)
			{
				return false;
			}
			LicensManager._country = CountryName;
			LicensManager._sendingSMS = true;
			LicensManager._sentSMS = 0;
			LicensManager._sendSmsDate = DateTime.Now;
			LicensManager.StoreInf();
			try
			{
				SMSManager.SendActivationReguest(handler, country, _sentSMS);
				LicensManager._sentSMS++;
				StoreInf();
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool SMSBlocked
		{
			get
			{
				Country country = SmsInfo.FindCountryByName(LicensManager._country);
				if (country != null)
				{
					return country.SMSBlocked;
				}
				return false;
			}
		}

		public static bool SendSmsIfRequire() {
			Country country = SmsInfo.FindCountryByName(LicensManager._country); 
			if (country == null) {
				return false;
			}
			if (country.Numbers.Count <= _sentSMS) {
				return false;
			}
			long spanSeconds1 = Math.Abs(DateTime.Now.Ticks - _sendSmsDate.Ticks) / 10000000L;
			if (spanSeconds1 < country.Timeout) {
				return false;
			}
			LicensManager._sendSmsDate = DateTime.Now;
			StoreInf();
			try {
				SMSManager.SendActivationReguest(null, country, _sentSMS);
				LicensManager._sentSMS++;
				StoreInf();
				return true;
			}
			catch {
				return false;
			}
		}


		private static KeyInfo internalKey;
		private static KeyInfo externalKey;
		private static DateTime _startDate;
		private static string _country = "none";
		private static bool _sendingSMS = false;
		private static int _sentSMS = 0;
		private static DateTime _sendSmsDate = DateTime.MinValue;
		private static string _serialKey;
		private static string _activationKey;
		private static byte[] _activationKeyBytes;
		private static string _oldActivationKey;
		private static byte[] _oldActivationKeyBytes;
		private static string _regKey = "System\\State\\Shell\\WCELoad";
		private static string _regValue = "registry";

	}

	public class SmsInfo {
		public static Country FindCountryByName(string countryName) {
			List<Country> countres = Countres;
			Country country = FindCountryByCountry(countres, countryName);
			return country;
		}

		private static Country FindCountryByCountry(List<Country> countres, string countryName) {
			foreach (Country country in countres) {
				 if (country.FrendlyName.ToLower() == countryName.ToLower()) {
					return country;
				 }	
			}
			return null;
		}

		private static void SortCountres(List<Country> countres) {
			countres.Sort();
		}

		private static List<Country> LoadCountres() {
			List<Country> res = new List<Country>();
			string[] strings = TouchAlarm.Properties.Resources.shortCodes.Split('\n');
			System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
			nfi.NumberDecimalSeparator = ".";
			foreach (string str in strings) {
				try {
					if (str == null)
						continue;
					if (string.IsNullOrEmpty(str.Trim()))
						continue;
					string[] params1 = str.Split('\t');
					Country country = new Country();
					country.FrendlyName = params1[0].Trim();
					country.Operators   = params1[1].Trim();
					country.Numbers = new List<string>(params1[2].Split(';'));
					country.Numbers.Sort();
					country.Price = float.Parse(params1[3], nfi);
					country.Currency = params1[4].Trim();
					country.SmsBody  = params1[5].Trim();
					country.Timeout  = int.Parse(params1[6].Trim());
					country.SMSBlocked  = bool.Parse(params1[7].Trim());
					res.Add(country);
				}
				catch {
				}
			}
			SortCountres(res);
			return res;
		}

		static List<Country> _chachedCountres;
		public static List<Country> Countres {
			get {
				if (_chachedCountres == null)
					_chachedCountres = LoadCountres();
				return _chachedCountres;
				}
		}

		public static bool IsAvailableSmsSending() {
			RegionInfo region = new RegionInfo(CultureInfo.CurrentCulture.LCID);
			string countryName =  region.EnglishName;
			List<Country> countres = Countres;
			Country country = FindCountryByCountry(countres, countryName);
			return (country != null);
		}

		const string ConditionalText = "TouchAlarm:";

		public static string PurchasedSmsConditionalSmsText {
			get {
				return ConditionalText;
			}
		}
	}

	//Объект, определяющий страну, с короткими номерами для продажи sms
	public class Country : IComparable {

		public string FrendlyName;
		public float Price;
		public List<string> Numbers;
		public string SmsBody;
		public string Operators;
		public string Currency;
		public int Timeout = 0;
		public bool SMSBlocked = true;

		public int CompareTo(object obj) {
			if (obj is Country)
				return String.Compare(this.FrendlyName, (obj as Country).FrendlyName);
			else
				return 0;
		}
	}

	//-----------------------------------Класс KeyInfo (хранит пару ключей)--------------------------------------
	public class KeyInfo
	{
		public byte[] FirstPart;
		public byte[] SecondPart;
	}
	//-----------------------Utils для работы с массивами/строками------------------------------
	public class ByteConverter
	{
		public static byte[] StringToBytes(string str, int size) {
			byte[] b1 = System.Text.Encoding.UTF8.GetBytes(str);
			byte[] b2 = b1;
			byte[] b3 = new byte[size];
			for (int i = 0; i < b3.Length; i++)
				b3[i] = b2[i];
			return b3;
		}
		public static string StrHexToTrimHexBytes(string sourceHex)
		{
			byte[] wholeBytes = StrHexBytesToBytes(sourceHex);
			byte[] trimBytes = BytesToTrimBytes(wholeBytes);
			return BytesToStrHexBytes(trimBytes);
		}
		public static byte[] BytesToTrimBytes(byte[] sourceBytes)
		{
			byte b1, b2, b3;
			byte[] destBytes = new byte[sourceBytes.Length];
			for (int ind = 0; ind < sourceBytes.Length; ind++)
			{

				b1 = (byte)(sourceBytes[ind] & 0x0F);
				b2 = (byte)(sourceBytes[ind] >> 4);

				if (b1 > 0x09)
					b1 = (byte)(0x10 - b1);

				if (b2 > 0x09)
					b2 = (byte)(0x10 - b2);

				b3 = (byte)(b2 << 4);
				b3 |= b1;

				destBytes[ind] = b3;
			}
			return destBytes;
		}
		public static string BytesToStrHexBytes(byte[] hb)
		{
			string strRet = "";

			for (int i = 0; i < hb.Length; i++)
			{
				strRet = strRet + hb[i].ToString("X2");
			}
			return strRet;
		}
		/// <summary>
		/// Метод обратный для BytesToStrHexBytes
		/// </summary>
		/// <param name="value">Строковое кодирование байт (в 16-ричном формате)</param>
		/// <returns>Массив байт из переданного кодирования</returns>
		public static byte[] StrHexBytesToBytes(string value)
		{
			return StrHexBytesToBytes(value, -1);
		}
		/// <summary>
		/// Метод обратный для BytesToStrHexBytes
		/// </summary>
		/// <param name="value">Строковое кодирование байт (в 16-ричном формате)</param>
		/// <param name="maxLen">Максимальная длина в байтах возвращаемого значения</param>
		/// <returns>Массив (длиной не больше maxLen) байт из переданного кодирования</returns>
		public static byte[] StrHexBytesToBytes(string value, int maxLen)
		{
			System.Text.Encoding enc = System.Text.Encoding.UTF8;
			if (maxLen == -1)
				maxLen = value.Length / 2;
			byte[] ret = new byte[maxLen];
			System.Globalization.NumberStyles parseType = System.Globalization.NumberStyles.HexNumber;
			for (int i = 0; i < ret.Length; i++)
			{
				string txtByte = value.Substring(i * 2, 2);
				ret[i] = byte.Parse(txtByte, parseType);
			}
			return ret;
		}
	}

}
#endif
