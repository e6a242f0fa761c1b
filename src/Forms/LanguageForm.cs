/*
 * Language picker screen listing l10n's languages. LoadSettings selects the entry matching the
 * saved language, compared case-insensitively, and leaves the selection unchanged if none matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public class LanguageForm : DrivingCanvas
	{
		private Header head;
		private ScrollingList menu;
		private ListSelect selLanguageList;
		public LanguageForm(PictureBox canvas)
		{

			Canvas = canvas;
			InitializeComponent();
			selLanguageList.onChange = ChangeSelect;
		}

		/// <summary>
		/// Stops updates, reloads l10n, then reinitializes and restarts so every control redraws in
		/// the new language.
		/// </summary>
		private void ChangeSelect(Object sender)
		{
			SettingManager.Language = selLanguageList.SelectName;
			Stop();
			l10n.Init();
			Initialize();
			Start();
		}
		public override void LoadSettings()
		{
			for (int i = 0; i < selLanguageList.List.Count; i++)
			{
				if (SettingManager.Language.ToLower() == selLanguageList.List[i].ToLower())
				{
					selLanguageList.SelectIndex = i;
					return;
				}
			}

		}

		private void InitializeComponent()
		{
			head = new Header(Canvas.Parent);
			head.Name = "Language";
			selLanguageList = new ListSelect();
			selLanguageList.Name = "Language";
			selLanguageList.List = l10n.GetLanguageList();
			menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
			menu.Add(selLanguageList);
			AddControl(head);
			AddControl(PublicControls.BtnClose);
			AddControl(PublicControls.BtnBack);
			AddControl(menu);
		}
	}
}
