/*
 * Screen for choosing the alarm sound: a list of built-in sounds plus a button that leads to a
 * file browser for a user sound. Tapping a list entry saves it as SettingManager.Sound and plays
 * it, and tapping the playing entry again stops it. LoadSettings marks the saved sound in the
 * list, or shows its file name on the button when it is not a list entry.
 */
using System.IO;
using System.Windows.Forms;

namespace TouchAlarm.Forms 
{
    public class SoundListForm : DrivingCanvas
    {
        private Header head;
        private ScrollingList menu;
        private ListSelect selSoundList;
        private ListButton btnOther;
        private bool _isPlay = false;
        private int _currentSound = 0;

        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);

            head.Name = "Sound";


            selSoundList = new ListSelect();
            selSoundList.Name = "Sound";
            selSoundList.List = SoundManager.GetSoundList();

            
            btnOther = new ListButton();
            btnOther.Name = "userSound";

            
            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(selSoundList);
            menu.Add(btnOther);
            
            AddControl(head);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
                       
            AddControl(menu);
        }

        public SoundListForm(PictureBox canvas)
        {
            // Canvas is set first because InitializeComponent builds the controls on
            // Canvas.Parent.
            Canvas = canvas;
            InitializeComponent();
            selSoundList.onChange = ChangeSelectSound;
            btnOther.onClick = GoToExplorer;
            _currentSound = selSoundList.SelectIndex;
        }

        void GoToExplorer(object sender)
        {
            SoundManager.StopPlayFile();
            // While LicensManager.IsLock is set, SlideToRegForm is shown instead of the file
            // browser.
            if (LicensManager.IsLock)
            {
                SlideController.SlideToRegForm();
                return;
            }
            SlideController.SlideTo(FormType.ExplorerForm, Direction.Right);
        }

        void ChangeSelectSound(object sender)
        {
            SettingManager.Sound = selSoundList.SelectName;
            // Clearing the button's value shows that a list sound, not a user file, is now the
            // choice.
            btnOther.Value = "";
            if (_currentSound == selSoundList.SelectIndex && _isPlay)
            {
                SoundManager.StopPlayFile();
                _isPlay = false;
                return;
            }
            else
            {
                _currentSound = selSoundList.SelectIndex;
                _isPlay = true;
                SoundManager.PlayFile(SoundManager.GetSoundByName(selSoundList.SelectName));
            }
        }

        public override void LoadSettings()
        {
            // A value of -1 means no list entry matches. Names are compared ignoring case.
            selSoundList.SelectIndex = -1;
            for (int i = 0; i < selSoundList.List.Count; i++)
            {
                if (SettingManager.Sound.ToLower() == selSoundList.List[i].ToLower())
                {
                    selSoundList.SelectIndex = i;
                    break;
                }
            }
            btnOther.Value = "";
            if (selSoundList.SelectIndex == -1) 
            {
                btnOther.Value = Path.GetFileName(SettingManager.Sound);
            }            	
        }
    }
}
