using System.Windows.Forms;
using System.Diagnostics;

namespace TouchAlarm.Forms
{
	public class RegistratoinForm : DrivingCanvas
	{
		#region Variables
		Header head;
		ListMemo memoReg;
		ListButton btnReg;
		ListButton btnRestore;
		ListButton btnPlimus;
		ListButton btnSkip;

		ScrollingList menu;
		#endregion

		#region Initialization
		public RegistratoinForm(PictureBox canvas)
		{
			Canvas = canvas;
			InitializeComponent();
			btnSkip.onClick = GoToBack;
			btnReg.onClick = GoToCountry;
			btnPlimus.onClick = GoToPlimus;
			btnRestore.onClick = GoToRestore;
		}
		#endregion

		#region methodes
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
		#endregion

		#region Override
		public override void LoadSettings()
		{

		}
		#endregion

		#region Methodes
		/// <summary>
		/// Алгорит инициализации окна,
		/// Создание и добавление контролов.
		/// </summary>
		private void InitializeComponent()
		{
			head = new Header(Canvas.Parent);
			head.Name = "Registration";

			memoReg = new ListMemo();
			memoReg.Text = "memoReg";
			memoReg.Image = SkinManager.GetPicture(PictureType.Clock);

			btnReg = new ListButton();
			btnReg.Name = "regBySms";

			btnRestore = new ListButton();
			btnRestore.Name = "btnRestore";

			btnPlimus = new ListButton();
			btnPlimus.Name = "btnPlimus";

			btnSkip = new ListButton();
			btnSkip.Name = "Skip";

			menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
			menu.Add(memoReg);
			if (!SettingManager.SendSms || !LicensManager.SMSBlocked)
				menu.Add(btnReg); 
			menu.Add(btnPlimus);
			menu.Add(btnRestore);
			menu.Add(btnSkip);
			AddControl(head);
			AddControl(menu);
		}
		#endregion
	}
}
