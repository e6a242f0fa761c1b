/*
 * Holds one close button, back button and waiting screen that every form shares and adds to its
 * canvas. Init builds them once from the current skin and header setting. It must run before any
 * property is read, since the fields are assigned only there. ReInitLocation repositions the
 * buttons after a skin or header change. The close button shuts the application down, and the back
 * button slides to the previous screen.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm.Forms
{
    public partial class PublicControls
    {




#if VERSION_1_8
            _btnClose = new Button(parent, ControlsType.BtnClose);
            _btnClose.Name = "Close";
            _btnClose.Text = "btnDone";
            // IsDisposible is cleared because the same instance is shared by every form.
            _btnClose.IsDisposible = false;
            _btnClose.Image = PictureType.CloseBtn;
            _btnClose.ImageDown = PictureType.CloseBtnPushed;
            _btnClose.Background = PictureType.Head;

            if (SettingManager.DownHeader == true)
            {
                // With the header at the bottom, the head background is shifted down by the screen
                // height minus the head picture height; for a 320 pixel screen and a 40 pixel head
                // it starts at y 280.
                _btnClose.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                _btnClose.BackgroundDislocation = new Point(0, 0);
            }
            _btnClose.onClick = new ActionDelegate(CloseApplication);
            _btnClose.Hide();

            _btnBack = new Button(parent, ControlsType.BtnBack);
            _btnBack.Name = "Back";
            _btnBack.Text = "btnBack";
            _btnBack.IsDisposible = false;
            _btnBack.Image = PictureType.BackBtn;
            _btnBack.ImageDown = PictureType.BackBtnPushed;
            _btnBack.Background = PictureType.Head;

            if (SettingManager.DownHeader == true)
            {
                _btnBack.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                _btnBack.BackgroundDislocation = new Point(0, 0);
            }
            _btnBack.onClick = new ActionDelegate(GoBack);
            _btnBack.Hide();

            _wait = new WaitingForm(canvas);
             _wait.Hide();
#endif


    }
}
#if VERSION_1_8
            else
            {
                _btnClose.BackgroundDislocation = new Point(0, 0);
            }


            if (SettingManager.DownHeader == true)
            {
                _btnBack.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                _btnBack.BackgroundDislocation = new Point(0, 0);
            }
        }

        private static void CloseApplication(object sender)
        {
            // Stops animation, stores the wake-up time, silences sound and vibration and stops the
            // log before Application.Exit ends the message loop.
            SlideController.StopAnimation();
            AlarmManager.SetWakeUpTime();
            SoundManager.StopPlayFile();
            SystemManager.VibrateOff();
            Loger.StopLog();
            Application.Exit();
        }

        private static void GoBack(object sender)
        {
            // Sound is stopped before sliding so playback does not carry on from the previous
            // screen.
            SoundManager.StopPlayFile();
            SlideController.SlideBack();
        }
    }
}
#endif
