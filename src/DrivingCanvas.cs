/*
 * Base for a screen: it holds a list of IControl objects on a shared PictureBox that shows a skin
 * background, and polls them with a WinForms timer. Start initializes the controls, forces a full
 * redraw and update, then enables the timer. Each tick runs UpdateControls, which calls Draw on
 * every control and Update on those that changed. Stop and Dispose use the same lock as
 * UpdateControls. Subclasses register controls through AddControl and implement LoadSettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace TouchAlarm
{
	public abstract class DrivingCanvas : IDisposable
	{
		
		private PictureBox _canvas;
		private UpdateDelegate _update_picture;

		public abstract void LoadSettings();

		public PictureBox Canvas
		{
			get
			{
				return _canvas;
			}
			// Setting the canvas also replaces its image with the current background picture.
			set
			{
				_canvas = value;
				_canvas.Image = SkinManager.GetPicture(_back);
			}
		}

		private bool is_working;

		private bool is_stop;
		private List<IControl> _list = new List<IControl>();
		private object locker = new object();
		private object locker2 = new object();
		private bool _redraw = false;
		private System.Windows.Forms.Timer timer;
		private PictureType _back = PictureType.Background;
		/// <summary>
		/// The timer is off while UpdateControls runs, so the 3 ms interval restarts only after
		/// each update finishes.
		/// </summary>
		private void tm_Tick(object sender, EventArgs e)
		{
			timer.Enabled = false;
			UpdateControls();
			timer.Enabled = true;
		}
		public PictureType Background
		{
			get { return _back; }
			set 
			{
				_back = value;
			}
		}

		public DrivingCanvas()
		{
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 3;
			timer.Enabled = false;
			timer.Tick += tm_Tick;
		}

		public void Start()
		{
			Loger.writeToLog(Thread.CurrentThread.ManagedThreadId.ToString() + " DrivingCanvas start");
			Initialize();
			is_working = true;

			foreach (IControl it in _list)
				it.RedrawAll();
			// RedrawAll has just drawn each control, so Draw would return false; this flag makes
			// the next UpdateControls call Update on every control anyway.
			_redraw = true;
			UpdateControls();
			timer.Enabled = true;
		}

		public void Initialize()
		{

			_canvas.Image = SkinManager.GetPicture(_back);
			foreach (IControl it in _list)
				it.Initialize();
		}

		public void Stop()
		{
			timer.Enabled = false;
			if (!is_working)
				return;
			is_working = false;
			
			// The empty lock blocks until any UpdateControls holding locker has finished.
			lock (locker)
			{
			}
		}

		private bool DrawControls()
		{
			bool isChanged = false;
			foreach (IControl it in _list)
			{
				isChanged |= it.Draw();
			}
			return isChanged;
		}

		public void AddControl(IControl newControl)
		{
			_list.Add(newControl);
		}

		public virtual void UpdateControls()
		{
			lock (locker)
			{
				if (is_working)
				{
					foreach (IControl it in _list)
					{
						// Draw runs before the _redraw check, so every changed control repaints
						// even during a forced update.
						if(it.Draw() || _redraw)
							it.Update();
					}
				}
				_redraw = false;
				
			}
		}

		public void Show()
		{
			foreach (IControl it in _list)
			{
				if(it.Visible)
					it.Show();
				else
					it.Hide();
			}
		}

		public void Hide()
		{
			foreach (IControl it in _list)
				it.Hide();
		}

		public Image GetImage()
		{
			// Copies the background so the snapshot does not alter the skin picture. Each visible
			// control is redrawn and drawn at its Location.
			Bitmap savedImage = new Bitmap(SkinManager.GetPicture(_back));
			foreach (IControl it in _list)
			{
				if (it.Visible)
				{
					it.RedrawAll();
					Image im = it.GetImage();
					if(im != null)
						Graphics.FromImage(savedImage).DrawImage(im, it.Location.X, it.Location.Y);
				}
			}
			return savedImage;
		}

		public virtual bool IsDispsible()
		{
			return true;
		}

		/// <summary>
		/// Stop runs first so the timer stops firing. Controls are then hidden, disposed and
		/// removed under the update lock.
		/// </summary>
		public virtual void Dispose()
		{
			Stop();
			lock (locker)
			{
				Hide();
				foreach(IControl it in _list)
					it.Dispose();
				_list.Clear();
			}
		}
	}
}
