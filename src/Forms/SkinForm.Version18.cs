using System;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class SkinForm : DrivingCanvas
    {




#if VERSION_1_8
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

            selSkinList.onChange = new ActionDelegate(ChangeSkin);
            chDownHeader.onChange = new ActionDelegate(ChangeSkin);
            chDefaultFont.onChange = new ActionDelegate(ChangeSkin);
        }

        private void ChangeSkin(object sender)
        {
            if (_isChange == false)
            {
                _isChange = true;

                SettingManager.DownHeader = chDownHeader.Checked;
                SettingManager.Skin = selSkinList.SelectName;
                SettingManager.StandardFont = chDefaultFont.Checked;

                Stop();

                SkinManager.Init();

                PublicControls.ReInitLocation();

                // A shadow flag is overwritten only when the newly loaded skin defines it;
                // otherwise the previous setting is kept.
                if (SkinManager.Parametrs.ContainsKey(ControlsType.RollShadow) == true)
                {
                    SettingManager.RoolShadow = SkinManager.Parametrs[ControlsType.RollShadow].BoolParam;
                }

                if (SkinManager.Parametrs.ContainsKey(ControlsType.TextShadow) == true)
                {
                    SettingManager.TextShadow = SkinManager.Parametrs[ControlsType.TextShadow].BoolParam;
                }

                if (SkinManager.Parametrs.ContainsKey(ControlsType.HeaderShadow) == true)
                {
                    SettingManager.HeaderShadow = SkinManager.Parametrs[ControlsType.HeaderShadow].BoolParam;
                }

                LoadSettings();

                Initialize();

                Start();

                _isChange = false;

                GC.Collect();

                Loger.writeToLog("Skin change: "+System.GC.GetTotalMemory(true));
            }
        }

        override public void LoadSettings()
        {
            chDefaultFont.Checked = SettingManager.StandardFont;

            menu.Clear();
            menu.Add(selSkinList);
            menu.Add(chDefaultFont);

            // The down header check box appears only for skins that support it, so the menu holds
            // either two or three rows.
            if (SkinManager.HaveDownSkin() == true)
            {
                chDownHeader.Checked = SettingManager.DownHeader;
                menu.Add(chDownHeader);
            }

            // Skin names are matched case-insensitively; if none matches, SelectIndex keeps its
            // previous value.
            for (int i = 0; i < selSkinList.List.Count; i++)
            {
                if (SettingManager.Skin.ToLower() == selSkinList.List[i].ToLower())
                {
                    selSkinList.SelectIndex = i;
                    break;
                }
            }
#endif

    }
}
