/*
 * Declares a MAUI content page that nests a private sealed partial class.
 */
using Microsoft.Maui.Controls;

namespace SiteManager.pages;

public partial class HsAuditScreen : ContentPage
{
    private sealed partial class hb
    {
        public hb()
        {
        }
    }
}
