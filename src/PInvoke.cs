using System.Windows.Forms;

namespace TouchAlarm
{
	public delegate void PurchasedSmsReservedHandler(string smsBody);
}
