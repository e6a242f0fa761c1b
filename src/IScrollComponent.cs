/*
 * Declares what an item inside a scrolling list provides: settable bounds, left and right side
 * images, mouse handling, drawing and layout calculation, with each mouse and drawing call also
 * receiving a y_dislocation value.
 */
using System.Drawing;

namespace TouchAlarm
{

	internal partial interface IScrollComponent
	{
		Rectangle location { get; set; }

		Image LeftSide{get;}
		Image RightSide{get;}


		void MouseDown(int x,int y,int y_dislocation);
		void MouseMove(int x,int y,int y_dislocation);
		void MouseUp(int x,int y,int y_dislocation);
		void Draw(Graphics graph,int y_dislocation);
		void RedrawAll(Graphics graph,int y_dislocation);
		bool Calculate();

		void Initialize();
	}

}
