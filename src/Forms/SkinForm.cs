/*
 * Presents the skin settings menu. Whenever the skin list or either check box changes, it stores
 * the choices, stops the form, reloads the skin and repositions the shared close and back buttons.
 * It then copies any shadow flags the skin defines into the settings, rebuilds the menu and
 * restarts. LoadSettings fills the menu from the current settings, so it must run after the
 * settings update for the controls to show the new skin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class SkinForm : DrivingCanvas
    {
        Header head;

        ScrollingList menu;

        ListSelect selSkinList;
        ListCheckBox chDownHeader;
        ListCheckBox chDefaultFont;


        bool _isChange = false;
        void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Skin";

            selSkinList = new ListSelect();
            selSkinList.Name = "Skin";
            selSkinList.List = SkinManager.GetSkinList();

            chDownHeader = new ListCheckBox();
            chDownHeader.Name = "downHeader";

            chDefaultFont = new ListCheckBox();
            chDefaultFont.Name = "defaultFont";

            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);


            AddControl(head);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
            AddControl(menu);
        }

        public SkinForm(PictureBox canvas)
        {
            Canvas = canvas;
            InitializeComponent();
            selSkinList.onChange = ChangeSkin;

            chDownHeader.onChange = ChangeSkin;
            chDefaultFont.onChange = ChangeSkin;
        }

        void ChangeSkin(object sender)
        {
            if (_isChange) return;
            _isChange = true;

            SettingManager.DownHeader = chDownHeader.Checked;
            SettingManager.Skin = selSkinList.SelectName;
            SettingManager.StandardFont = chDefaultFont.Checked;

            Stop();

            SkinManager.Init();
            PublicControls.ReInitLocation();

            if (SkinManager.Parametrs.ContainsKey(ControlsType.RollShadow))
                SettingManager.RoolShadow = SkinManager.Parametrs[ControlsType.RollShadow].BoolParam;

            if (SkinManager.Parametrs.ContainsKey(ControlsType.TextShadow))
                SettingManager.TextShadow = SkinManager.Parametrs[ControlsType.TextShadow].BoolParam;

            if (SkinManager.Parametrs.ContainsKey(ControlsType.HeaderShadow))
                SettingManager.HeaderShadow = SkinManager.Parametrs[ControlsType.HeaderShadow].BoolParam;

            LoadSettings();
            Initialize();

            Start();

            _isChange = false;
            GC.Collect();
            Loger.writeToLog("Skin change: " + GC.GetTotalMemory(true));
        }

        public override void LoadSettings()
        {
            chDefaultFont.Checked = SettingManager.StandardFont;
            menu.Clear();
            menu.Add(selSkinList);

            menu.Add(chDefaultFont);

            if (SkinManager.HaveDownSkin())
            {
                chDownHeader.Checked = SettingManager.DownHeader;
                menu.Add(chDownHeader);
            }

            for (int i = 0; i < selSkinList.List.Count; i++)
                if (SettingManager.Skin.ToLower() == selSkinList.List[i].ToLower())
                {
                    selSkinList.SelectIndex = i;
                    break;
                }
        }
    }
}
