using System.Collections.Generic;
using System.Windows.Forms;
using TouchAlarm.Forms;
using TouchAlarm;


namespace TouchAlarm
{
    public partial class SlideController
    {

#if VERSION_1_8
        static Direction GetOpositDirection(Direction direct)
        {
            switch (direct)
            {
                case Direction.Up: return Direction.Down;
                case Direction.Down: return Direction.Up;
                case Direction.Left: return Direction.Right;
                case Direction.Right: return Direction.Left;
                default: return Direction.Right;
#endif





    }
}
#if VERSION_1_8

        public static void SlideToRegForm()
        {
            SlideTo(FormType.NagScreenForm, Direction.Down);
        }

        /// <summary>
        /// StartCanvas pushes only a type. SlideBack needs at least two types on the stack, because
        /// Stack.Peek throws on an empty stack.
        /// </summary>
        static Stack<FormType> typeStack = new Stack<FormType>();
        static Stack<Direction> directionStack = new Stack<Direction>();
        public static void StartCanvas(FormType type, PictureBox _box)
        {
            currentCanvas = FormFactory.CreateForm(type);
            typeStack.Push(type);
            backPict = _box;
            currentCanvas.Initialize();
            currentCanvas.Show();
            currentCanvas.Start();
        }
        /// <summary>
        /// Pushes a screen without showing it, so that a later SlideBack lands there.
        /// </summary>
        public static void AddCanvas(FormType type, Direction direct)
        {            
            typeStack.Push(type);
            directionStack.Push(direct);
        }

        public static void SlideTo(FormType type, Direction direct)
        {
            SlideTo(type, direct, "");
        }

        public static void SlideTo(FormType type, Direction direct, string param)
        {
            DrivingCanvas f = FormFactory.CreateForm(type, param);
            SlideEffect.Slide(
                currentCanvas,
                f,
                backPict,
                direct
                );
            currentCanvas = f;

            typeStack.Push(type);
            directionStack.Push(direct);
        }
        /// <summary>
        /// For example, after AddCanvas(MainForm, Down) and StartCanvas(UpdateForm) the stacks are
        /// [MainForm, UpdateForm] and [Down]. SlideBack pops UpdateForm, builds a new MainForm and
        /// slides Up.
        /// </summary>
        public static void SlideBack()
        {
            typeStack.Pop();
            DrivingCanvas f = FormFactory.CreateForm(typeStack.Peek());
            SlideEffect.Slide(
                currentCanvas,
                f,
                backPict,
                GetOpositDirection(directionStack.Pop())
                );
            currentCanvas = f;
        }

        public static void StopAnimation()
        {
            // The null check covers a call made before StartCanvas has set a screen.
            if (currentCanvas != null)
                currentCanvas.Stop();
        }
    }
}
#endif
