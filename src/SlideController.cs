/*
 * Navigates between screens through static state: the current screen, the PictureBox the screens
 * draw into, and parallel stacks of screen types and slide directions. Going forward creates the
 * target through FormFactory, animates the switch with SlideEffect, and pushes both stacks. Going
 * back pops them and slides in a new instance of the screen below, in the opposite direction.
 * StartCanvas must run first to set the PictureBox.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TouchAlarm.Forms;

namespace TouchAlarm
{
    public partial class SlideController
    {
        private static Stack<FormType> typeStack = new Stack<FormType>();
        private static Stack<Direction> directionStack = new Stack<Direction>();
        private static PictureBox backPict;
        private static DrivingCanvas currentCanvas;

        private static Direction GetOpositDirection(Direction direct)
        {
            switch (direct)
            {
                case Direction.Up:
                    return Direction.Down;
                case Direction.Down:
                    return Direction.Up;
                case Direction.Left:
                    return Direction.Right;
                case Direction.Right:
                    return Direction.Left;
                default:
                    return Direction.Right;
            }
        }

        /// <summary>
        /// Переходит к форме регистрации
        /// </summary>
        public static void SlideToRegForm()
        {
            SlideTo(FormType.NagScreenForm, Direction.Down);
        }

        /// <summary>
        /// Начинает выполнение работы класса со стартовой формы
        /// </summary>
        /// <param name="type">Тип формы</param>
        /// <param name="_box"></param>
        public static void StartCanvas(FormType type, PictureBox _box)
        {
            currentCanvas = FormFactory.CreateForm(type);
            typeStack.Push(type);
            backPict = _box;
            currentCanvas.Initialize();
            currentCanvas.LoadSettings();
            currentCanvas.Show();
            currentCanvas.Start();
        }

        public static void AddCanvas(FormType type, Direction direct)
        {
            typeStack.Push(type);
            directionStack.Push(direct);
        }

        /// <summary>
        /// Переход с одной формы на другую
        /// </summary>
        /// <param name="type">Тип формы</param>
        /// <param name="direct">Направление переходного эффекта</param>
        /// <remarks>
        /// Может вызывать исключение
        /// </remarks>
        public static void SlideTo(FormType type, Direction direct)
        {
            SlideTo(type,direct,"");
        }

        /// <summary>
        /// Переход с одной формы на другую
        /// </summary>
        /// <param name="type"></param>
        /// <param name="direct"></param>
        /// <param name="param">
        /// Параметр, который будет использовать новая форма
        /// </param>
        /// <remarks>
        /// Может вызывать исключение
        /// </remarks>
        public static void SlideTo(FormType type, Direction direct, string param)
        {
            DrivingCanvas nextCanvas = FormFactory.CreateForm(type, param);
            SlideEffect.Slide(currentCanvas, nextCanvas, backPict, direct);
            currentCanvas = nextCanvas;
            typeStack.Push(type);
            directionStack.Push(direct);
        }

        /// <summary>
        /// Переход на предыдущую форму.
        /// Направление перехода автоматически меняется на противоположное
        /// </summary>
        public static void SlideBack()
        {
            typeStack.Pop();
            DrivingCanvas nextCanvas = FormFactory.CreateForm(typeStack.Peek());
            SlideEffect.Slide(currentCanvas, nextCanvas, backPict, GetOpositDirection(directionStack.Pop()));
            currentCanvas = nextCanvas;
        }

        /// <summary>
        /// Переходит на стартовую форму
        /// </summary>
        public static void SlideBackToStart()
        {
            bool start = false;
            while (!start)
            {
                typeStack.Pop();
                if ((SettingManager.AlarmsStartPage) && (typeStack.Peek() == FormType.AlarmsForm))
                {
                    start = true;
                }
                if ((!SettingManager.AlarmsStartPage) && (typeStack.Peek() == FormType.MainForm))
                {
                    start = true;
                }
                if (!start)
                {
                    directionStack.Pop();
                }
            }
            DrivingCanvas nextCanvas = FormFactory.CreateForm(typeStack.Peek());
            SlideEffect.Slide(currentCanvas, nextCanvas, backPict, GetOpositDirection(directionStack.Pop()));
            currentCanvas = nextCanvas;
        }

        /// <summary>
        /// Экстренная остановка работы текущей формы
        /// </summary>
        public static void StopAnimation()
        {
            if (currentCanvas != null)
            {
                currentCanvas.Stop();
            }
        }
    }
}
