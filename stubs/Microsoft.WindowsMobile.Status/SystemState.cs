/*
 * Stand-in for Microsoft.WindowsMobile.Status on a desktop machine: the owner's name and e-mail
 * come from this machine's user (USER / EMAIL in the environment). The phone's state never
 * changes here, so Changed is never raised.
 */
using System;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        OwnerName,
        OwnerEmail
    }

    public class ChangeEventArgs : EventArgs
    {
        public object NewValue;
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class SystemState
    {
        private readonly SystemProperty _property;

        public SystemState(SystemProperty property)
        {
            _property = property;
        }

        public event ChangeEventHandler Changed;

        public static string OwnerName
        {
            get { return Environment.UserName; }
        }

        public static string OwnerEmail
        {
            get { return Environment.GetEnvironmentVariable("EMAIL") ?? ""; }
        }
    }
}
