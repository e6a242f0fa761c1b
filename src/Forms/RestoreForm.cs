/*
 * Lets the user type a phone number on an on-screen keypad and restore a license with it. Each
 * digit and the plus key append a character to the number label, and C removes the last one.
 * Restore copies the label text into SettingManager.Number, slides to the wait form and starts two
 * threads that share _restore and _lock. One posts the number with the device ID and stores the
 * key from the reply. The other polls once per second for up to 120 seconds, then shows success,
 * locked or failure on the wait form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.IO;
using System.Threading;
using System.Text;

namespace TouchAlarm.Forms
{
	public class RestoreForm : DrivingCanvas
	{
		private Label number;
		private Header head;
		private Button btn1;
		private Button btn2;
		private Button btn3;
		private Button btn4;
		private Button btn5;
		private Button btn6;
		private Button btn7;
		private Button btn8;
		private Button btn9;
		private Button btn_plus;
		private Button btn0;
		private Button btn_c;
		private ListButton btnRestore;
		private ScrollingList menu;

		public RestoreForm(PictureBox canvas)
		{
			this.Canvas = canvas;
			this.InitializeComponent();
			this.btnRestore.onClick = new ActionDelegate(Restore);
			btn0.onClick = new ActionDelegate(Click0);
			btn1.onClick = new ActionDelegate(Click1);
			btn2.onClick = new ActionDelegate(Click2);
			btn3.onClick = new ActionDelegate(Click3);
			btn4.onClick = new ActionDelegate(Click4);
			btn5.onClick = new ActionDelegate(Click5);
			btn6.onClick = new ActionDelegate(Click6);
			btn7.onClick = new ActionDelegate(Click7);
			btn8.onClick = new ActionDelegate(Click8);
			btn9.onClick = new ActionDelegate(Click9);
			btn_plus.onClick = new ActionDelegate(Click_plus);
			btn_c.onClick = new ActionDelegate(Click_c);

		}

		private bool _restore = false;
		private bool _lock = false;

		private void Click0(object sender)
		{
			number.Text += "0";
		}
		private void Click1(object sender)
		{
			number.Text += "1";
		}
		private void Click2(object sender)
		{
			number.Text += "2";
		}
		private void Click3(object sender)
		{
			number.Text += "3";
		}
		private void Click4(object sender)
		{
			number.Text += "4";
		}
		private void Click5(object sender)
		{
			number.Text += "5";
		}
		private void Click6(object sender)
		{
			number.Text += "6";
		}
		private void Click7(object sender)
		{
			number.Text += "7";
		}
		private void Click8(object sender)
		{
			number.Text += "8";
		}
		private void Click9(object sender)
		{
			number.Text += "9";
		}
		private void Click_plus(object sender)
		{
			number.Text += "+";
		}
		private void Click_c(object sender)
		{
			// The guard keeps Remove from getting index -1 on an empty label; for example "+12"
			// becomes "+1", and "" stays "".
			if (number.Text.Length>0)
			{
				number.Text = number.Text.Remove(number.Text.Length - 1, 1);
			}
		}

		public override void LoadSettings()
		{

		}

		private void Restore(object sender)
		{
            // The label text goes into SettingManager.Number as typed, even if empty, and
            // StartRestore reads it from there to build the request.
            SettingManager.Number = number.Text;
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


				result = reader.ReadLine();
				result = reader.ReadLine();

				// A second line containing "reason=locked" marks the result as locked and stores
				// no key; otherwise the text after its first seven characters goes to
				// LicensManager.SetSerialKey.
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
			_restore = true;
		}

		private void StartTimer()
		{
			int i = 120;
			// The loop ends when StartRestore sets _restore or after 120 one-second sleeps, about
			// two minutes; for example, a reply after 3 s ends the wait about 3 to 4 s in.
			while (i > 0 && _restore == false)
			{
				i--;
				Thread.Sleep(1000);
			}
			// Registration is checked first, so _lock only decides the message when no key is
			// registered.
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

		#region Windows Form Designer generated code

		/// <summary>
		/// The keypad buttons and number label are added straight to the canvas, while only the
		/// restore button sits in the scrolling menu.
		/// </summary>
		private void InitializeComponent()
		{
			this.head = new TouchAlarm.Header(Canvas.Parent);
			this.head.Name = "inputPhone";
			this.number = new TouchAlarm.Label(Canvas.Parent, ControlsType.Number);
			this.number.Text = "";
			this.btn1 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig1);
			this.btn1.Name = "btn1";
			this.btn1.Text = "1";
			this.btn1.Image = PictureType.DigBtn;
			this.btn1.ImageDown = PictureType.DigBtnPushed;
			this.btn1.Background = PictureType.Background;
			this.btn2 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig2);
			this.btn2.Name = "btn2";
			this.btn2.Text = "2";
			this.btn2.Image = PictureType.DigBtn;
			this.btn2.ImageDown = PictureType.DigBtnPushed;
			this.btn2.Background = PictureType.Background;
			this.btn3 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig3);
			this.btn3.Name = "btn3";
			this.btn3.Text = "3";
			this.btn3.Image = PictureType.DigBtn;
			this.btn3.ImageDown = PictureType.DigBtnPushed;
			this.btn3.Background = PictureType.Background;
			this.btn4 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig4);
			this.btn4.Name = "btn4";
			this.btn4.Text = "4";
			this.btn4.Image = PictureType.DigBtn;
			this.btn4.ImageDown = PictureType.DigBtnPushed;
			this.btn4.Background = PictureType.Background;
			this.btn5 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig5);
			this.btn5.Name = "btn5";
			this.btn5.Text = "5";
			this.btn5.Image = PictureType.DigBtn;
			this.btn5.ImageDown = PictureType.DigBtnPushed;
			this.btn5.Background = PictureType.Background;
			this.btn6 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig6);
			this.btn6.Name = "btn6";
			this.btn6.Text = "6";
			this.btn6.Image = PictureType.DigBtn;
			this.btn6.ImageDown = PictureType.DigBtnPushed;
			this.btn6.Background = PictureType.Background;
			this.btn7 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig7);
			this.btn7.Name = "btn7";
			this.btn7.Text = "7";
			this.btn7.Image = PictureType.DigBtn;
			this.btn7.ImageDown = PictureType.DigBtnPushed;
			this.btn7.Background = PictureType.Background;
			this.btn8 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig8);
			this.btn8.Name = "btn8";
			this.btn8.Text = "8";
			this.btn8.Image = PictureType.DigBtn;
			this.btn8.ImageDown = PictureType.DigBtnPushed;
			this.btn8.Background = PictureType.Background;
			this.btn9 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig9);
			this.btn9.Name = "btn9";
			this.btn9.Text = "9";
			this.btn9.Image = PictureType.DigBtn;
			this.btn9.ImageDown = PictureType.DigBtnPushed;
			this.btn9.Background = PictureType.Background;
			this.btn0 = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig0);
			this.btn0.Name = "btn0";
			this.btn0.Text = "0";
			this.btn0.Image = PictureType.DigBtn;
			this.btn0.ImageDown = PictureType.DigBtnPushed;
			this.btn0.Background = PictureType.Background;
			this.btn_plus = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig_plus);
			this.btn_plus.Name = "btn_plus";
			this.btn_plus.Text = "+";
			this.btn_plus.Image = PictureType.DigBtn;
			this.btn_plus.ImageDown = PictureType.DigBtnPushed;
			this.btn_plus.Background = PictureType.Background;
			this.btn_c = new TouchAlarm.Button(Canvas.Parent, ControlsType.BtnDig_c);
			this.btn_c.Name = "btn_c";
			this.btn_c.Text = "C";
			this.btn_c.Image = PictureType.DigBtn;
			this.btn_c.ImageDown = PictureType.DigBtnPushed;
			this.btn_c.Background = PictureType.Background;
			this.btnRestore = new TouchAlarm.ListButton();
			this.btnRestore.Name = "Restore";
			this.menu = new ScrollingList(this.Canvas.Parent, ControlsType.RestoreFormMenu);
			this.menu.Add(this.btnRestore);
			this.AddControl(this.head);
			this.AddControl(PublicControls.BtnBack);
			this.AddControl(this.number);
			this.AddControl(this.btn1);
			this.AddControl(this.btn2);
			this.AddControl(this.btn3);
			this.AddControl(this.btn4);
			this.AddControl(this.btn5);
			this.AddControl(this.btn6);
			this.AddControl(this.btn7);
			this.AddControl(this.btn8);
			this.AddControl(this.btn9);
			this.AddControl(this.btn_plus);
			this.AddControl(this.btn0);
			this.AddControl(this.btn_c);
			this.AddControl(this.menu);
		}
		#endregion
	}
}
