using System;

namespace TouchAlarm
{
    class Version
    {
        public static string Value = "1.9.1.2 Beta";
    }
}
