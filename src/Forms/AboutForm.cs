using System.Diagnostics;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public class AboutForm : DrivingCanvas
	{
		#region Variables
		Header head;
		ListMemo memoAbout;
		ListButton btnReg;
		ListButton btnSite;
		ListButton btnNagScreen;
		ListMemo memoFMOD;
		ScrollingList menu;
		#endregion

		#region Initialization
		private void InitializeComponent()
		{
			head = new Header(Canvas.Parent);
			head.Name = "About";
			memoAbout = new ListMemo();
			memoAbout.Text = "memoAbout";
			memoAbout.Image = SkinManager.GetPicture(PictureType.Clock);

			btnSite = new ListButton();
			btnSite.Name = "www.product-site.example";

			btnNagScreen = new ListButton();
			btnNagScreen.Name = "NagScreen";

			btnReg = new ListButton();
			btnReg.Name = "Registration";

			memoFMOD = new ListMemo();
			memoFMOD.Text = "memoFMOD";

			menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);

			AddControl(head);
			AddControl(PublicControls.BtnClose);
			AddControl(PublicControls.BtnBack);
			AddControl(menu);
		}
		public AboutForm(PictureBox canvas)
		{
			Canvas = canvas;
			InitializeComponent();
			btnSite.onClick = GoToSite;
			btnReg.onClick = Registrate;
			btnNagScreen.onClick = GoToNag;
		}
		#endregion

		#region Methodes
		private void GoToNag(object sender)
		{
			SlideController.SlideTo(FormType.NagScreenForm, Direction.Down);
		}
		private void Registrate(object sender)
		{
			SlideController.SlideTo(FormType.RegistrationForm, Direction.Down);
		}
		private void GoToSite(object sender)
		{
			Process.Start("http://" + btnSite.Name, string.Empty);
		}
		#endregion

		#region Override
		public override void LoadSettings()
		{
			menu.Clear();
			menu.Add(memoAbout);
			if (!LicensManager.Registred)
				menu.Add(btnReg); 
			menu.Add(btnSite);
			menu.Add(memoFMOD);
		}
		#endregion
	}
}
