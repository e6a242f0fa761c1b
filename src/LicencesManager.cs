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

	}
}
