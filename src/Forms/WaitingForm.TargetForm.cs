/*
 * Shows either a busy cursor or a message with one button, chosen by the flag passed to Update.
 * UpdateControls re-applies that choice on every refresh until the button is pressed. Pressing the
 * button sets stop and slides to whatever form was last given to TargetForm, so callers should set
 * TargetForm before showing the message. LoadSettings clears stop, so the form toggles normally
 * again the next time it is shown.
 */
#region

using System;
using System.Drawing.Drawing2D;

#endregion

namespace TouchAlarm.Forms
{
    public partial class WaitingForm : DrivingCanvas
    {
        private FormType _targetForm;



        public FormType TargetForm
        {
            set { _targetForm = value; }
        }




        #region Events


        #endregion Events

    }
}
