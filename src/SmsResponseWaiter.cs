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
