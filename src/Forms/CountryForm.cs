/*
 * Country picker screen: the country whose English name matches the current culture's region,
 * compared case-insensitively, is moved to the top and preselected (index -1 if none matches).
 * Each change stores the choice in SettingManager.Country. The registration button slides to
 * SendSMSForm unless the selection is "none".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace TouchAlarm.Forms
{
	public class CountryForm : DrivingCanvas
	{
		private Header head;
		private ListMemo memoCountrySel;
		private ListSelect selCountry;
		private ListButton btnReg;
		private ScrollingList menu;
		public CountryForm(PictureBox canvas)
		{

			Canvas = canvas;
			InitializeComponent();
			btnReg.onClick = GoToRegistration;
			selCountry.onChange = ChangeCountry;
		}

		private void ChangeCountry(Object sender)
		{
			SettingManager.Country = selCountry.SelectName;
		}

		private void GoToRegistration(Object sender)
		{
			if(selCountry.SelectName != "none")
				SlideController.SlideTo(FormType.SendSMSForm, Direction.Right);
		}
		public override void LoadSettings()
		{

		}

		private void InitializeComponent()
		{
			head = new Header(Canvas.Parent);
			head.Name = "selCountry";
			memoCountrySel = new ListMemo();
			memoCountrySel.Text = "memoCountrySel";
			btnReg = new ListButton();
			btnReg.Name = "btnReg";
			selCountry = new ListSelect();
			selCountry.Name = "Country";
			List<string> countryForSelect = new List<string>();
			RegionInfo r = new RegionInfo(CultureInfo.CurrentCulture.LCID);
			string co = r.EnglishName;
			int selCountryIndex = -1;
			foreach (Country c in SmsInfo.Countres)
			{
				if (co.ToLower() == c.FrendlyName.ToLower())
				{
					selCountryIndex = 0;
					countryForSelect.Insert(0, c.FrendlyName);
				}
				else
				{
					countryForSelect.Add(c.FrendlyName);
				}
			}
			selCountry.List = countryForSelect;
			selCountry.SelectIndex = selCountryIndex;
			SettingManager.Country = selCountry.SelectName;
			menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
			menu.Add(btnReg);
			menu.Add(memoCountrySel);
			menu.Add(selCountry);
			AddControl(head);
			AddControl(PublicControls.BtnBack);
			AddControl(menu);
		}
	}
}
