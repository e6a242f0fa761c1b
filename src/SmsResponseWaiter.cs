/*
 * Waits for an incoming SMS whose body starts with a given prefix and passes the word after that
 * prefix to a subscriber. WaitPurchasedSms replaces any earlier interceptor with a new one that
 * notifies and then deletes the matching message. OnPurchasedMessageReserved strips the prefix and
 * raises PurchasedSmsReserved with the token. Dispose releases the interceptor, so the waiter must
 * stay alive and undisposed until the message arrives.
 */
using Microsoft.WindowsMobile.PocketOutlook.MessageInterception;

namespace TouchAlarm
{
    class SmsResponseWaiter : System.IDisposable
    {
        MessageInterceptor purchasedMsgIntreceptor;
        public PurchasedSmsReservedHandler PurchasedSmsReserved;
        string purchasedMessageConditionText = "";

        public SmsResponseWaiter(string msgConditText)
        {
            this.purchasedMessageConditionText = msgConditText;
        }

        public void WaitPurchasedSms()
        {
            // Disposing the previous interceptor first keeps only one interceptor active across
            // repeated calls.
            StopIntreceptor();
            purchasedMsgIntreceptor = new MessageInterceptor(InterceptionAction.NotifyAndDelete, false);
            purchasedMsgIntreceptor.MessageCondition = new MessageCondition(MessageProperty.Body, MessagePropertyComparisonType.StartsWith, purchasedMessageConditionText, true);
            purchasedMsgIntreceptor.MessageReceived += new MessageInterceptorEventHandler(OnPurchasedMessageReserved);
        }

        private void OnPurchasedMessageReserved(object sender, MessageInterceptorEventArgs e)
        {
            Microsoft.WindowsMobile.PocketOutlook.SmsMessage msg = (Microsoft.WindowsMobile.PocketOutlook.SmsMessage)e.Message;
            string purchasedMsgToken = msg.Body;
            // Example: with prefix "KEY" and body "KEY AB12 thanks", removing three characters and
            // trimming gives "AB12 thanks", and the cut at the first space leaves "AB12".
            purchasedMsgToken = purchasedMsgToken.Remove(0, this.purchasedMessageConditionText.Length).Trim();
            int ix = purchasedMsgToken.IndexOf(' ');
            if (ix != -1)
            {
                purchasedMsgToken = purchasedMsgToken.Substring(0, ix);
            }
            purchasedMsgToken = purchasedMsgToken.Trim();

            if (PurchasedSmsReserved != null)
                PurchasedSmsReserved(purchasedMsgToken);
        }

        private void StopIntreceptor()
        {
            if (this.purchasedMsgIntreceptor != null)
            {
                this.purchasedMsgIntreceptor.Dispose();
                this.purchasedMsgIntreceptor = null;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.StopIntreceptor();
        }

        #endregion
    }
}
