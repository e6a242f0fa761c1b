/*
 * Lets the user browse device folders, pick an .mp3 or .wav file as the alarm sound and preview it
 * by tapping. LoadSettings starts in the folder of the saved sound. LoadDir fills the scrolling
 * menu with a parent entry, one button per subfolder and one ListSelect holding the folder's sound
 * files. Folder buttons call ChangeDir, which stops playback, moves currentDir and reloads. The
 * file list calls ChangeSelectSound, which stores the chosen path and toggles the preview.
 * currentDir ends with a backslash, and the root is a single backslash.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace TouchAlarm.Forms
{
    public class ExplorerForm : DrivingCanvas
    {
        #region Variables
        /// <summary>
        /// True while a preview started by ChangeSelectSound is playing.
        /// </summary>
        private bool _isPlay;
        /// <summary>
        /// Index in selSoundList of the file being previewed; -1 means none.
        /// </summary>
        private int _currentSound;

        /// <summary>
        /// Recreated by every LoadDir, so it refers to the current folder's file list.
        /// </summary>
        private ListSelect selSoundList;

        private Header head;
        private ScrollingList menu;

        string currentDir = @"\";
        #endregion

        #region Constructors
        public ExplorerForm(PictureBox canvas)
        {
            Canvas = canvas;
            InitializeComponent();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The path is saved before the play check, so a tap that stops the preview still keeps
        /// that file chosen. Tapping the row that is already playing stops it; any other row starts
        /// playing that file.
        /// </summary>
        private void ChangeSelectSound(object sender)
        {
            SettingManager.Sound = currentDir + selSoundList.SelectName;
            if (_currentSound == selSoundList.SelectIndex && _isPlay == true)
            {
                SoundManager.StopPlayFile();
                _isPlay = false;
                return;
            }
            _currentSound = selSoundList.SelectIndex;
            _isPlay = true;
            SoundManager.PlayFile(currentDir + selSoundList.SelectName);
        }

        private void ChangeDir(object sender)
        {
            // The preview is stopped and the index reset before leaving, since indexes in the next
            // folder's list refer to other files.
            SoundManager.StopPlayFile();
            _isPlay = false;
            _currentSound = -1;

            // currentDir ends with a separator, so the first GetDirectoryName only strips it and
            // the second gives the parent: \Media\Alarms\ becomes \Media\Alarms, then \Media, and
            // a separator is re-added. From \Media\ the result is the root, which gets none.
            if (((ListButton)sender).Name == "..")
            {
                currentDir = Path.GetDirectoryName(Path.GetDirectoryName(currentDir));
                if (currentDir != @"\")
                {
                    currentDir += @"\";
                }
            }
            else
            {
                // Subfolder buttons carry the bare folder name, so going down appends it and a
                // separator.
                currentDir = currentDir + ((ListButton)sender).Name + @"\";
            }
            LoadDir();
        }

        private void LoadDir()
        {
            if (!Directory.Exists(currentDir))
            {
                currentDir = @"\";
            }
            Loger.writeToLog("Path: " + currentDir);

            // Items and scroll offset are both reset so each folder opens at the top.
            this.menu.Clear();
            this.menu.ClearDislocation();

            DirectoryInfo currentContext = new DirectoryInfo(currentDir);
            try
            {
                if (currentDir != @"\")
                {
                    ListButton button = new ListButton();
                    button.Name = "..";
                    button.onClick = new ActionDelegate(this.ChangeDir);
                    button.Icon = PictureType.Dir;
                    this.menu.Add(button);
                }
                foreach (DirectoryInfo directory in currentContext.GetDirectories())
                {
                    ListButton button = new ListButton();
                    button.Name = directory.Name;
                    button.Icon = PictureType.Dir;
                    button.onClick = new ActionDelegate(this.ChangeDir);
                    this.menu.Add(button);
                }
            }
            catch
            {
                // If listing subfolders fails, the partial menu is dropped and the root is listed
                // instead; currentContext is repointed too, so the sound files below also come
                // from the root.
                this.menu.Clear();
                this.menu.ClearDislocation();
                currentDir = @"\";
                currentContext = new DirectoryInfo(currentDir);
                foreach (DirectoryInfo directory in currentContext.GetDirectories())
                {
                    ListButton button = new ListButton();
                    button.Name = directory.Name;
                    button.Icon = PictureType.Dir;
                    button.onClick = new ActionDelegate(this.ChangeDir);
                    this.menu.Add(button);
                }
            }

            // The list is assigned before it is filled; ListSelect stores this same List object,
            // so it shows the names added below, all .mp3 names ahead of the .wav names.
            selSoundList = new ListSelect();
            List<string> temptList = new List<string>();
            selSoundList.List = temptList;
            foreach (FileInfo file in currentContext.GetFiles("*.mp3"))
            {
                temptList.Add(Path.GetFileName(file.FullName));
            }
            foreach (FileInfo file in currentContext.GetFiles("*.wav"))
            {
                temptList.Add(Path.GetFileName(file.FullName));
            }
            // A folder without sound files gets no file list.
            if (temptList.Count > 0)
            {
                selSoundList.Name = "UserSound";
                selSoundList.onChange = new ActionDelegate(ChangeSelectSound);
                this.menu.Add(selSoundList);

                // If the saved sound lies in this folder, its row is preselected. Both paths are
                // lowercased and end with a separator before comparing, so a saved
                // \Storage\Sounds\Ring.WAV matches the folder \Storage\Sounds\ and the entry
                // Ring.wav.
                string cur = Path.GetDirectoryName(SettingManager.Sound).ToLower();
                if (cur != "\\")
                {
                    cur += "\\";
                }
                if (currentDir.ToLower() == cur)
                {
                    // Stays -1 when the saved file is not in the list, so no row is marked.
                    int index = -1;
                    for (int i = 0; i < temptList.Count; ++i)
                    {
                        if (temptList[i].ToLower() == Path.GetFileName(SettingManager.Sound).ToLower())
                        {
                            index = i;
                        }
                    }
                    selSoundList.SelectIndex = index;
                }
            }
            this.menu.RedrawAll();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Resets preview state and starts in the saved sound's folder. A null, empty or missing
        /// folder falls back to the root, and a separator is appended to match the form ChangeDir
        /// uses.
        /// </summary>
        public override void LoadSettings()
        {
            _isPlay = false;
            _currentSound = -1;
            currentDir = Path.GetDirectoryName(SettingManager.Sound);
            if (string.IsNullOrEmpty(currentDir))
            {
                currentDir = @"\";
            }
            if (currentDir != @"\")
            {
                currentDir += @"\";
            }
            if (!Directory.Exists(currentDir))
            {
                currentDir = @"\";
            }
            LoadDir();
        }
        #endregion

        #region IForm implementation
        /// <summary>
        /// Builds the header, the shared close and back buttons and the menu that LoadDir fills;
        /// the menu draws on its own PictureBox in the canvas' parent.
        /// </summary>
        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "selectFile";

            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);

            AddControl(head);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
            AddControl(menu);
        }
        #endregion
    }
}
