/*
 * Registers the program by SMS and shows progress on the shared wait form. A button click starts
 * two threads: one sends the SMS, with resends at 10-second pauses, and the other counts down 120
 * one-second steps while it watches two flags. The flags are _sendSMS, set by the sender, and
 * _getSMS, set by the reply callback. If the SMS went out but no reply came, an online activation
 * request is tried before the user is told the outcome. LoadSettings fills the info memo with the
 * price and operators for the chosen country.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class SendSMSForm : DrivingCanvas
    {
        private Header head;
        private ListMemo memoRegInfo;
        private ListButton btnRegistr;
        private ScrollingList menu;
        /// <summary>
        /// Set from the SMS reply callback on another thread; it ends the countdown early.
        /// </summary>
        private bool _getSMS;
        /// <summary>
        /// Result of starting the SMS send, written by the sending thread and read by the countdown
        /// thread.
        /// </summary>
        private bool _sendSMS;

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

        /// <summary>
        /// The wait form is filled before sliding to it, so it opens already showing the sending
        /// state.
        /// </summary>
        void SendSMS(object sender)
        {
            PublicControls.WaitForm.Update(true, "sendSms", "", "Done");
            
            SlideController.SlideTo(FormType.WaitForm, Direction.Right);
            // The countdown and the sender run in parallel; neither thread is joined, and they
            // communicate only through the two flags.
            new Thread(StartTimer).Start();
            new Thread(StartSend).Start();
        } 

        void GetSMS(string body)
        {
            
            // The reply body is stored as the serial key before the flag is raised, so a license
            // check after the countdown sees the new key.
            LicensManager.SetSerialKey(body);
            _getSMS = true;
        }

        private void StartSend()
        {
            _sendSMS = LicensManager.StartSendSMS(SettingManager.Country, GetSMS);
            Thread.Sleep(10000);
            // Keeps asking LicensManager whether a resend is needed, pausing 10 seconds between
            // attempts, until it answers false.
            while (LicensManager.SendSmsIfRequire())
            {
                Thread.Sleep(10000);
            }
            
        }

        private void StartTimer() 
        {
            int i = 120;
            // Runs for at most 120 passes of about one second each and stops early as soon as a
            // reply has arrived.
            while (i > 0 && !_getSMS)
            {
                if (!_sendSMS)
                {
                    PublicControls.WaitForm.Update(true, string.Format("sendSms", i), "", "Done");
                }
                else
                {
                    PublicControls.WaitForm.Update(true, string.Format("waitResp", i), "", "Done");    
                }
                
                i--;
                Thread.Sleep(1000);
            }

            // If the SMS never went out within the countdown, the user is told so and nothing more
            // is attempted.
            if (!_sendSMS)
            {
                PublicControls.WaitForm.Update(false, "Registration", "smsNotSend", "Done");
                
                return;
            }
            // Recorded once an SMS has gone out; the registration form uses it to decide whether
            // the SMS option stays visible.
            SettingManager.SendSms = true;

            if (!_getSMS)
            {
                PublicControls.WaitForm.Update(true, "Restore", "", "Done");
                // With no reply, the license may still be obtained online; success ends the flow
                // here.
                StartRestore();
                if (LicensManager.Registred) 
                { 
                    PublicControls.WaitForm.Update(false, "Registration", "successReg", "Done");
                    return; 
                }
            }

            // Still no reply and no license from the online request.
            if (!_getSMS)
            {
                PublicControls.WaitForm.Update(false, "Registration", "notResp", "Done");
                
                return;
            }            

            // A reply arrived, so the outcome depends on whether the key it carried produced a
            // registration.
            if (LicensManager.Registred)
            {
                PublicControls.WaitForm.Update(false, "Registration", "successReg", "Done");
            }
            else
            {
                PublicControls.WaitForm.Update(false, "Registration", "notCorrectSMS", "Done");
            }
        }

        /// <summary>
        /// Asks the activation service for a key tied to this device's ID and stores it; any
        /// failure is swallowed and leaves the license state unchanged.
        /// </summary>
        private void StartRestore()
        {
            string error = "";
            try
            {
                HttpWebRequest request = null;
                string StrReqParams = string.Format("http://www.activation-service.example/onlineactivator-ta.php?activationType={0}&ownerId={1}&ownerName={2}", "sms", "empty", DeviceID.DeviceID.GetDeviceID());
                	
                Uri uri = new Uri(StrReqParams);

                request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "POST";
                request.ProtocolVersion = HttpVersion.Version11;
                HttpWebResponse resp = (HttpWebResponse)request.GetResponse();

                Stream stream = resp.GetResponseStream();
                StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                // The first response line is discarded; the key is the second line with its first
                // seven characters removed, so a 10-character line leaves 3.
                error = sr.ReadLine();
                error = sr.ReadLine();
                error = error.Substring(7);
                LicensManager.SetSerialKey(error);
                stream.Close();
                resp.Close();
            }
            catch
            {

            }
        }


        public override void LoadSettings()
        {
            // The memo template takes the country name, then price and currency joined by a space,
            // then the operators.
            Country country = SmsInfo.FindCountryByName(SettingManager.Country);
            string prise = country.Price + " " + country.Currency;
            string operators = country.Operators;
            memoRegInfo.Text = string.Format(
                    l10n.GetString("memoRegInfo"),
                    SettingManager.Country,
                    prise, operators
                );
        }
    }
}
