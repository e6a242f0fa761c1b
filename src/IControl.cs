/*
 * Declares the callback signature used for control events and the contract every drawable control
 * keeps: visibility, bounds, drawing, updating, image capture, initialization and disposal.
 */
using System;
using System.Drawing;

namespace TouchAlarm
{
    public delegate void ActionDelegate(object sender);
    public interface IControl: IDisposable
    {
        bool Visible
        {
            get;
            set;
        }

        Rectangle Location
        {
            get;
        }

        void RedrawAll();

        bool Draw();

        void Update();

        void Show();

        void Hide();

        Image GetImage();

        void Initialize();
    }
}
