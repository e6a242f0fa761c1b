using System.Windows.Forms;

namespace TouchAlarm
{
    /// <summary>
    /// Делегат для управления кликом
    /// </summary>
    /// <param name="sender"></param>
    public delegate void ActionDelegate(object sender);
}
