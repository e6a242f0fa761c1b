using System;
using System.Threading;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public class SendSMSForm: DrivingCanvas
	{
		#region Variables
		Header head;
		ListMemo memoRegInfo;
		ListButton btnRegistr;
		ScrollingList menu;
		private bool _getSMS;
		private bool _sendSMS;
		#endregion

		#region Initialization
		private void InitializeComponent()
		{			
			head = new Header(Canvas.Parent);
			head.Name = "regInfo";

			memoRegInfo = new ListMemo();
			memoRegInfo.Text = "";

			btnRegistr = new ListButton();
			btnRegistr.Name = "btnRegistr";

			menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
			menu.Add(btnRegistr);
			menu.Add(memoRegInfo);
			AddControl(head);
			AddControl(PublicControls.BtnBack);
			AddControl(menu);
		}
		public SendSMSForm(PictureBox canvas)
		{
			Canvas = canvas;
			InitializeComponent();
			btnRegistr.onClick = SendSMS;
		}
		#endregion

		#region Methodes

	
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
		#endregion

		#region Override
		public override void LoadSettings()
		{
			Country country = SmsInfo.FindCountryByName(SettingManager.Country);
			string price = country.Price + " " + country.Currency;
			string operators = country.Operators;
			memoRegInfo.Text = string.Format(l10n.GetString("memoRegInfo"), SettingManager.Country, price, operators);
		}
		#endregion
	}
}
