using System.Windows.Forms;
using System.Diagnostics;

namespace TouchAlarm.Forms
{
	public partial class RegistratoinForm : DrivingCanvas
	{
		#region Variables
		ListButton btnSkip;

		#endregion

		#region Initialization
		#endregion

		#region methodes
#if VERSION_1_8
		public void UpdateText(string text)
		{
			memoReg.Text = text;
			menu.AlignControls();
		}
		/// <summary>
		/// переход к покупке полной версии.
		/// </summary>
		private void GoToPlimus(object sender)
		{
			Process.Start("https://www.plimus.com/jsp/buynow.jsp?contractId=CONTRACT_ID&couponCode=COUPON_CODE", string.Empty);
		}
		/// <summary>
		/// переюод к востановлению лицензии
		/// </summary>
		private void GoToRestore(object sender)
		{
			SlideController.SlideTo(FormType.RestoreForm, Direction.Right);
		}
		/// <summary>
		/// переод к странам для регистрации.
		/// </summary>
		private void GoToCountry(object sender)
		{
			SlideController.SlideTo(FormType.CountryForm, Direction.Right);
		}
		/// <summary>
		/// переход на предыдушую веркладу.
		/// </summary>
		private void GoToBack(object sender)
		{
			SlideController.SlideBack();
		}
#endif
		#endregion

		#region Override
		#endregion

		#region Methodes
		#endregion
	}
}
