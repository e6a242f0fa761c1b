/*
 * Sends an activation request by SMS and sets up handling for the purchase reply.
 */
using System;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.PocketOutlook.MessageInterception;

namespace TouchAlarm
{
    class SMSManager
    {                
        /// <summary>
        /// The reply waiter starts and gets its handler before the message goes out. The body is
        /// the country's SMS text plus the URI-escaped activation key, sent to the chosen number.
        /// </summary>
        public static void SendActivationReguest(PurchasedSmsReservedHandler purchasedSmsReserved, Country _selectedCountry, int NumberOfSMS) 
        {
            SmsResponseWaiter sms = new SmsResponseWaiter(SmsInfo.PurchasedSmsConditionalSmsText);
            string activationCode = Uri.EscapeDataString(LicensManager.ActivationKey);
            sms.WaitPurchasedSms();
            sms.PurchasedSmsReserved = purchasedSmsReserved;
            SmsMessage messagO = new SmsMessage(_selectedCountry.Numbers[NumberOfSMS], _selectedCountry.SmsBody + " " + activationCode);
            messagO.Send();
        }
    }
}
