/*
 * Adds a private nested view model type to the audit screen's page class.
 */
using Microsoft.Maui.Controls;

namespace SiteManager.pages
{
    public partial class HsAuditScreen : ContentPage
    {
        private sealed partial class AuditScreenViewModel
        {
            /// <summary>
            /// Performs no initialization.
            /// </summary>
            public AuditScreenViewModel()
            {
            }
        }
    }
}
