/*
 * Stand-in for Microsoft.WindowsMobile.PocketOutlook: Send reaches no network, it appends the
 * number and text of the message to sms_sent.txt beside the running program.
 */
using System;
using System.IO;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class Message
    {
    }

    public class SmsMessage : Message
    {
        public SmsMessage(string to, string body)
        {
            To = to;
            Body = body;
        }

        public string To { get; private set; }

        public string Body { get; set; }

        public void Send()
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sms_sent.txt"),
                DateTime.Now.ToString("s") + "\t" + To + "\t" + Body + Environment.NewLine);
        }
    }
}
