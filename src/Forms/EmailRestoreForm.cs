/*
 * Restores a license using the device owner's e-mail address. The form shows the owner e-mail from
 * the system state, refreshes it when that property changes, and offers a button that opens a
 * control panel to change it. Restore copies the trimmed e-mail into SettingManager.Number, slides
 * to the wait form, then starts two threads. One sends an HTTP POST with that value and the device
 * ID and stores the returned key. The other waits up to 120 seconds and then shows the outcome;
 * the two threads share _restore and _lock.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;
using System.Text;
using Microsoft.WindowsMobile.Status;

namespace TouchAlarm.Forms
{
	public class EmailRestoreForm : DrivingCanvas
	{

		private SystemState systemState;
		private Header head;
		private ListMemo memoMail;
		private ListButton btnChangeMail;
		private ListButton btnRestore;
		private ScrollingList menu;

		public EmailRestoreForm(PictureBox canvas)
		{
			this.Canvas = canvas;
			this.InitializeComponent();
			// Watching the OwnerEmail property lets the label follow edits made in the control
			// panel that ChangeMail opens.
			systemState = new SystemState(Microsoft.WindowsMobile.Status.SystemProperty.OwnerEmail);
			systemState.Changed += new ChangeEventHandler(systemState_Changed);
			this.btnChangeMail.onClick = new ActionDelegate(ChangeMail);
			this.btnRestore.onClick = new ActionDelegate(Restore);
		}

		private bool _restore = false;
		private bool _lock = false;

		private void Restore(object sender)
		{
			// StartRestore reads SettingManager.Number when it builds the request, so the e-mail
			// must be stored there before the thread starts.
			SettingManager.Number = GetEmail();
			PublicControls.WaitForm.Update(true, "Restore", "", "Done");
			SlideController.SlideTo(FormType.WaitForm, Direction.Right);
			new Thread(StartRestore).Start();
			new Thread(StartTimer).Start();
		}

		private void StartRestore()
		{
			string result = "";
			try
			{
				HttpWebRequest MyReq = null;
				string path = string.Format("http://www.activation.example/onlineactivator-ta.php?activationType={0}&ownerId={1}&ownerName={2}",
								"sms",
								SettingManager.Number,
								DeviceID.DeviceID.GetDeviceID());
				Uri adr = new Uri(path);
				MyReq = (HttpWebRequest)WebRequest.Create(adr);
				MyReq.Method = "POST";
				MyReq.ProtocolVersion = HttpVersion.Version11;

				HttpWebResponse MyResp = (HttpWebResponse)MyReq.GetResponse();
				Stream iStream = MyResp.GetResponseStream();

				StreamReader reader = new StreamReader(iStream, Encoding.UTF8);


				// The first response line is read and discarded; only the second line carries the
				// answer.
				result = reader.ReadLine();
				result = reader.ReadLine();

				if (result.IndexOf("reason=locked")!=-1)
				{
					_lock = true;
				}
				else
				{
				result = result.Substring(7);
				LicensManager.SetSerialKey(result);
				}
				iStream.Close();
				MyResp.Close();
			}
			catch
			{
			}
			// Set even when the request throws, so StartTimer stops waiting early instead of
			// running the full 120 seconds.
			_restore = true;
		}

		private void StartTimer()
		{
			int i = 120;
			while (i > 0 && _restore == false)
			{
				i--;
				Thread.Sleep(1000);
			}
			if (LicensManager.Registred)
			{
				PublicControls.WaitForm.Update(false, "Restore", "successRestore", "Done");
			}
			else if (_lock)
			{
				PublicControls.WaitForm.Update(false, "Restore", "notRestoreLock", "Done");
			}
			else
			{
				PublicControls.WaitForm.Update(false, "Restore", "notRestore", "Done");
			}
		}

		void systemState_Changed(object sender, ChangeEventArgs args)
		{
			UpdateEmail();
		}

		private void ChangeMail(object sender)
		{
			System.Diagnostics.Process.Start(@"\windows\ctlpnl.exe", "cplmain.cpl,2");
		}
		private void UpdateEmail()
		{
			string email = GetEmail();
			if (String.IsNullOrEmpty(email)) email = "{" + l10n.GetString("none") + "}";
			memoMail.Text = "E-mail: " + email;
		}

		private string GetEmail()
		{
			return (SystemState.OwnerEmail).Trim();
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.head = new TouchAlarm.Header(this.Canvas.Parent);
			this.head.Name = "checkMail";
			this.memoMail = new TouchAlarm.ListMemo();
			this.memoMail.Text = "E-mail: ";
			this.btnChangeMail = new TouchAlarm.ListButton();
			this.btnChangeMail.Name = "ChangeMail";
			this.btnRestore = new TouchAlarm.ListButton();
			this.btnRestore.Name = "Restore";
			this.menu = new TouchAlarm.ScrollingList(this.Canvas.Parent, ControlsType.FormMenu);
			this.menu.Add(this.memoMail);
			this.menu.Add(this.btnChangeMail);
			this.menu.Add(this.btnRestore);
			this.AddControl(head);
			this.AddControl(PublicControls.BtnClose);
			this.AddControl(PublicControls.BtnBack);
			this.AddControl(menu);
		}
		#endregion

		public override void LoadSettings()
		{
			UpdateEmail();
		}

		public override void  Dispose()
		{
			// Removing the handler stops the system state from calling into the disposed form.
			systemState.Changed -= new ChangeEventHandler(systemState_Changed);
			base.Dispose();
		}
	}
}
