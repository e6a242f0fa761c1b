/*
 * Creates one close button, one back button and one waiting overlay that every screen reuses, and
 * holds them in static fields. Init must run before any screen reads BtnClose or BtnBack, because
 * the getters dereference those fields. Each getter also calls OnTop, so the button is raised
 * above the requesting screen's controls. Close runs the shutdown sequence, while back stops sound
 * and slides to the previous screen.
 */
namespace TouchAlarm.Forms
{
    using System.Windows.Forms;
    using System.Drawing;
    using Button = TouchAlarm.Button;
    
    // Общие кнопки и меню
    public partial class PublicControls
    {        
        private static Button _btnClose;
        private static WaitingForm _wait;
        private static Button _btnBack;

        /// <summary>
        /// Инициализация параметров
        /// </summary>
        /// <param name="canvas"></param>
        public static void Init(PictureBox canvas)
        {
            Control parent = canvas.Parent;
            //
            // Кнопка выхода
            //
            PublicControls._btnClose = new Button(parent, ControlsType.BtnClose);
            _btnClose.Name = "Close";
            _btnClose.Text = "btnDone";
            _btnClose.IsDisposible = false;
            _btnClose.Image = PictureType.CloseBtn;
            _btnClose.ImageDown = PictureType.CloseBtnPushed;
            _btnClose.Background = PictureType.Head;
            if (SettingManager.DownHeader)
            {
                // With the header at the bottom, y is the screen height minus the header image
                // height; for example, 320 and 40 give 280. Otherwise the header sits at the top.
                _btnClose.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                _btnClose.BackgroundDislocation = new Point(0, 0);
            }

            _btnClose.onClick = CloseApplication;
            // Both buttons and the wait form start hidden.
            _btnClose.Hide();
            
            //
            // Кнопка назад
            //
            PublicControls._btnBack = new Button(parent, ControlsType.BtnBack);
            _btnBack.Name = "Back";
            _btnBack.Text = "btnBack";
            _btnBack.IsDisposible = false;
            _btnBack.Image = PictureType.BackBtn;
            _btnBack.ImageDown = PictureType.BackBtnPushed;
            _btnBack.Background = PictureType.Head;
            if (SettingManager.DownHeader)
            {
                _btnBack.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                _btnBack.BackgroundDislocation = new Point(0, 0);
            }
            _btnBack.onClick = GoBack;
            _btnBack.Hide();

            _wait = new WaitingForm(canvas);
            _wait.Hide();
        }

        // Перерасчитать положение кнопок
        public static void ReInitLocation()
        {
            // Repeats Init's placement rule, so the buttons follow a later change of DownHeader or
            // of the screen height.
            if (SettingManager.DownHeader)
            {
                PublicControls._btnClose.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                PublicControls._btnClose.BackgroundDislocation = new Point(0, 0);
            }   
            
            if (SettingManager.DownHeader)
            {
                PublicControls._btnBack.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                PublicControls._btnBack.BackgroundDislocation = new Point(0, 0);
            }
        }

        public static Button BtnBack
        {
            get
            {
                _btnBack.OnTop();
                return _btnBack;
            }
        }

        public static Button BtnClose
        {
            get
            {
                _btnClose.OnTop();
                return _btnClose;
            }
        }

        /// <summary>
        /// Unlike the button getters, this one does not raise the form on top.
        /// </summary>
        public static WaitingForm WaitForm
        {
            get
            {
                return _wait;
            }
        }


        /// <summary>
        /// Stops animation, schedules the next wake-up, silences sound and LEDs, and closes the log
        /// before exiting, so the next alarm is set before the process ends.
        /// </summary>
        private static void CloseApplication(object sender)
        {
            SlideController.StopAnimation();
            AlarmManager.SetWakeUpTime();
            SoundManager.StopPlayFile();
            SystemManager.VibrateOff();
            Loger.StopLog();
            Application.Exit();
        }

        private static void GoBack(object sender)
        {
            // Stops sound first, so audio from the current screen does not continue after sliding
            // back.
            SoundManager.StopPlayFile();
            SlideController.SlideBack();
        }
    }
}
