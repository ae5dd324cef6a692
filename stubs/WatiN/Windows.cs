/*
 * Stand-in for WatiN's dialog handlers, exceptions and window calls (part of the WatiN stand-in,
 * see IE.cs). A headless browser with no page script has no dialogs and no window.
 */
using System;
using WatiN.Core.Interfaces;

namespace WatiN.Core.Interfaces
{
    public interface IDialogHandler
    {
    }
}

namespace WatiN.Core.DialogHandlers
{
    /// <summary>
    /// Would accept alert and confirm dialogs while attached to a browser.
    /// </summary>
    public class AlertAndConfirmDialogHandler : IDialogHandler
    {
    }
}

namespace WatiN.Core.Exceptions
{
    public class ElementNotFoundException : Exception
    {
        public ElementNotFoundException(string kind, string criteria)
            : base("Could not find " + kind + " matching " + criteria + ".")
        {
        }
    }
}

namespace WatiN.Core.Native.Windows
{
    public static class NativeMethods
    {
        public enum WindowShowStyle
        {
            Hide = 0
        }
    }
}
