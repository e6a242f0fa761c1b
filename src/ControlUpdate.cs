using Microsoft.WindowsMobile.Status;

namespace TouchAlarm
{
    public delegate void UpdateDelegate();
}
