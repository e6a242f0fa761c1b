using System;
using System.Threading;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class SendSMSForm: DrivingCanvas
	{
		#region Variables
		#endregion

		#region Initialization
		#endregion

		#region Methodes

	
#if VERSION_1_8
		private void SendSMS(object sender)
		{
			PublicControls.WaitForm.Update(true, "sendSms", "", "Done");
			SlideController.SlideTo(FormType.WaitForm, Direction.Right);
			new Thread(StartTimer).Start();
			new Thread(StartSend).Start();
		}
		private void GetSMS(string body)
		{
			LicensManager.SetSerialKey(body);
			_getSMS = true;
		}
		private void StartSend()
		{
			_sendSMS = LicensManager.StartSendSMS(SettingManager.Country, GetSMS);
			Thread.Sleep(10000);
			while (LicensManager.SendSmsIfRequire())
				Thread.Sleep(10000);
		}
		private void StartTimer()
		{
			int seconds = 120;
			while (seconds > 0 && !_getSMS)
			{
				if (!_sendSMS)
					PublicControls.WaitForm.Update(true, string.Format("sendSms", seconds), "", "Done");
				else
					PublicControls.WaitForm.Update(true, string.Format("waitResp", seconds), "", "Done");
				seconds--;
				Thread.Sleep(1000);
			}
			if (!_sendSMS)
			{
				PublicControls.WaitForm.Update(false, "Registration", "smsNotSend", "Done");
				return;
			}
			SettingManager.SendSms = true;
			if (!_getSMS)
			{
				PublicControls.WaitForm.Update(true, "Restore", "", "Done");
				StartRestore();
				if (LicensManager.Registred)
				{
					PublicControls.WaitForm.Update(false, "Registration", "successReg", "Done");
					return;
				}
			}
			if (!_getSMS)
			{
				PublicControls.WaitForm.Update(false, "Registration", "notResp", "Done");
				return;
			}
			if (LicensManager.Registred)
				PublicControls.WaitForm.Update(false, "Registration", "successReg", "Done");
			else
				PublicControls.WaitForm.Update(false, "Registration", "notCorrectSMS", "Done");
		}
		private void StartRestore()
		{
			string key = "";
			try
			{
				HttpWebRequest Req = null;
				string reqStr = string.Format("http://www.license-server.example/onlineactivator-ta.php?activationType={0}&ownerId={1}&ownerName={2}",
					"sms", "empty", DeviceID.DeviceID.GetDeviceID());
				Uri url = new Uri(reqStr);
				Req = (HttpWebRequest)WebRequest.Create(url);
				Req.Method = "POST";
				Req.ProtocolVersion = HttpVersion.Version11;
				HttpWebResponse WebResp = (HttpWebResponse)Req.GetResponse();
				System.IO.Stream steam = WebResp.GetResponseStream();
				StreamReader reader = new StreamReader(steam, Encoding.UTF8);
				key = reader.ReadLine();
				key = reader.ReadLine();
				key = key.Substring(7);
				LicensManager.SetSerialKey(key);
				steam.Close();
				WebResp.Close();
			}
			catch
			{
			}
		}
#endif
		#endregion

		#region Override
		#endregion
	}
}
