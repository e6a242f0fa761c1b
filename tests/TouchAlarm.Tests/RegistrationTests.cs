using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TouchAlarm.Forms;
using Xunit;

namespace TouchAlarm.Tests
{
    public class RegistrationTests
    {
        public RegistrationTests()
        {
            Program.ClearRegistry();
        }

        // Every row of the shortCodes resource gives a country with its numbers, price, text, timeout and block flag.
        [Fact]
        public void ShortCodesResourceGivesTheCountries()
        {
            Assert.Equal(new[] { "Germany", "United Kingdom", "United States" }, SmsInfo.Countres.ConvertAll(c => c.FrendlyName));
            // Looking up the name in lower case still finds the country, so the lookup ignores
            // case.
            Country states = SmsInfo.FindCountryByName("united states");
            Assert.Equal(new[] { "10001", "10002" }, states.Numbers);
            Assert.Equal(4.99f, states.Price);
            Assert.Equal("$", states.Currency);
            Assert.Equal("TA", states.SmsBody);
            Assert.Equal(120, states.Timeout);
            Assert.False(states.SMSBlocked);
            Assert.True(SmsInfo.FindCountryByName("United Kingdom").SMSBlocked);
            // An unknown name gives null rather than throwing.
            Assert.Null(SmsInfo.FindCountryByName("Atlantis"));
        }

        // The registration SMS goes to the country's first number with the device key; the next one only after its timeout.
        [Fact]
        public void RegistrationSmsIsSentWithTheDeviceKey()
        {
            string record = Path.Combine(Program.Folder, "sms_sent.txt");
            File.Delete(record);
            // An unknown country sends nothing and reports false.
            Assert.False(LicensManager.StartSendSMS("Atlantis", null));
            Assert.True(LicensManager.StartSendSMS("United States", null));
            Assert.Contains("10001", File.ReadAllText(record));
            // The device key follows the country's SMS text and a space, URI-escaped.
            Assert.Contains("TA " + Uri.EscapeDataString(LicensManager.ActivationKey), File.ReadAllText(record));
            // Right after a send, the 120-second timeout has not passed, so no second SMS goes to
            // the next number.
            Assert.False(LicensManager.SendSmsIfRequire());
            Assert.DoesNotContain("10002", File.ReadAllText(record));
            Assert.False(LicensManager.Registred);
        }

        // The activation server refuses (here a listener on this machine, reached as the proxy): the copy stays unregistered.
        [Fact]
        public void RefusedActivationLeavesTheCopyUnregistered()
        {
            SettingManager.Country = "Germany";
            // Port 0 lets the system pick a free port, which is read back when the proxy is set.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string asked = null;
            Thread refuse = new Thread(() =>
            {
                using (TcpClient call = server.AcceptTcpClient())
                {
                    NetworkStream stream = call.GetStream();
                    // Through a proxy, the HTTP request line carries the full URL, so the first
                    // line shows which activation address was called.
                    asked = new StreamReader(stream).ReadLine();
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
            });
            refuse.Start();
            // Routes every WebRequest through the local listener, which acts as the proxy.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
            try
            {
                using (WMForm form = Program.Start())
                    Program.Call(new SendSMSForm(Program.Canvas(form)), "StartRestore");
                // The five-second limit keeps a missing request from hanging the test.
                refuse.Join(5000);
            }
            finally
            {
                // The proxy is reset and the listener stopped even on failure, so later tests are
                // not routed to a closed port.
                WebRequest.DefaultWebProxy = null;
                server.Stop();
            }
            Assert.Contains("activation-service.example/onlineactivator-ta.php?activationType=sms", asked);
            Assert.False(LicensManager.Registred);
            // An arbitrary serial key is rejected and leaves the copy unregistered.
            Assert.False(LicensManager.SetSerialKey("0000-0000-0000"));
        }
    }
}
