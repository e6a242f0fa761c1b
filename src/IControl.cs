using System;

namespace TouchAlarm
{

	using System.Drawing;
	
	public interface IControl : IDisposable
	{
		bool Visible{get;set;}
		Rectangle Location{get;}	    

		void RedrawAll();
		bool Draw();
		void Update();
		void Show();
		void Hide();
		Image GetImage();

		void Initialize();
	}


}
