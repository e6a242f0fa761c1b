/*
 * Stand-in for Microsoft.WindowsMobile.PocketOutlook.MessageInterception: there is no phone line
 * here, so no message ever arrives and MessageReceived is never raised.
 */
using System;

namespace Microsoft.WindowsMobile.PocketOutlook.MessageInterception
{
    public enum InterceptionAction
    {
        Notify,
        NotifyAndDelete
    }

    public enum MessageProperty
    {
        Body,
        Sender,
        Subject
    }

    public enum MessagePropertyComparisonType
    {
        Equal,
        StartsWith,
        Contains,
        EndsWith
    }

    public class MessageCondition
    {
        public MessageCondition(MessageProperty property, MessagePropertyComparisonType comparisonType, string comparisonValue, bool caseSensitive)
        {
            Property = property;
            ComparisonType = comparisonType;
            ComparisonValue = comparisonValue;
            CaseSensitive = caseSensitive;
        }

        public MessageProperty Property { get; private set; }
        public MessagePropertyComparisonType ComparisonType { get; private set; }
        public string ComparisonValue { get; private set; }
        public bool CaseSensitive { get; private set; }
    }

    public class MessageInterceptorEventArgs : EventArgs
    {
        public Message Message { get; set; }
    }

    public delegate void MessageInterceptorEventHandler(object sender, MessageInterceptorEventArgs e);

    public class MessageInterceptor : IDisposable
    {
        /// <summary>
        /// useFormThread is ignored here; the library uses it to raise MessageReceived on the
        /// thread that created the interceptor.
        /// </summary>
        public MessageInterceptor(InterceptionAction action, bool useFormThread)
        {
            InterceptionAction = action;
        }

        public InterceptionAction InterceptionAction { get; private set; }

        public MessageCondition MessageCondition { get; set; }

        public event MessageInterceptorEventHandler MessageReceived;

        public void Dispose()
        {
            MessageReceived = null;
        }
    }
}
