#if VERSION_1_8
/*
 * Waits for an incoming SMS whose body starts with a given prefix and passes the word after that
 * prefix to a subscriber. WaitPurchasedSms replaces any earlier interceptor with a new one that
 * notifies and then deletes the matching message. OnPurchasedMessageReserved strips the prefix and
 * raises PurchasedSmsReserved with the token. Dispose releases the interceptor, so the waiter must
 * stay alive and undisposed until the message arrives.
 */
#endif
using System;
using System.Collections.Generic;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.PocketOutlook.MessageInterception;

namespace TouchAlarm
{
    class SmsResponseWaiter : IDisposable
    {
        private MessageInterceptor purchasedMsgIntreceptor;

        private string purchasedMessageConditionText = "";

        public PurchasedSmsReservedHandler PurchasedSmsReserved;

        public SmsResponseWaiter(string msgConditText)
        {
            purchasedMessageConditionText = msgConditText;
        }
                
        public void WaitPurchasedSms()
        {
            // Сначала убираем старый контроллер.
            StopIntreceptor();

            purchasedMsgIntreceptor = new MessageInterceptor(InterceptionAction.NotifyAndDelete, false);
            purchasedMsgIntreceptor.MessageCondition = new MessageCondition(MessageProperty.Body, MessagePropertyComparisonType.StartsWith, purchasedMessageConditionText, true);
            purchasedMsgIntreceptor.MessageReceived += new MessageInterceptorEventHandler(OnPurchasedMessageReserved);
        }


        void OnPurchasedMessageReserved(object sender, MessageInterceptorEventArgs e)
        {
#if VERSION_1_8
            Microsoft.WindowsMobile.PocketOutlook.SmsMessage msg = (Microsoft.WindowsMobile.PocketOutlook.SmsMessage)e.Message;
            string purchasedMsgToken = msg.Body;
            // Example: with prefix "KEY" and body "KEY AB12 thanks", removing three characters and
            // trimming gives "AB12 thanks", and the cut at the first space leaves "AB12".
            purchasedMsgToken = purchasedMsgToken.Remove(0, this.purchasedMessageConditionText.Length).Trim();
            int ix = purchasedMsgToken.IndexOf(' ');
            if (ix != -1)
#endif
            SmsMessage msg = (SmsMessage) e.Message;
            string messageBody = msg.Body;

            messageBody = messageBody.Remove(0, purchasedMessageConditionText.Length);            
            messageBody = messageBody.Trim();

            int spaceSymbolPos = messageBody.IndexOf(' ');
            if (spaceSymbolPos != -1)
            {
                messageBody = messageBody.Substring(0, spaceSymbolPos);
            }

            messageBody = messageBody.Trim();
            if (PurchasedSmsReserved != null)
            {
                PurchasedSmsReserved(messageBody);
            }
        }

        private void StopIntreceptor()
        {
            if (purchasedMsgIntreceptor != null)
            {
                purchasedMsgIntreceptor.Dispose();
                purchasedMsgIntreceptor = null;
            }
        }
        
        #region Члены IDisposable

        public void Dispose()
        {
            StopIntreceptor();
        }

        #endregion
    }    
}
