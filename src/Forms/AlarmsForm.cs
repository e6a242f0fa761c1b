using System.Text;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class AlarmsForm : DrivingCanvas
	{








	}
}
