/*
 * Holds the form a waiting screen targets; this part only sets the stored field.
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
