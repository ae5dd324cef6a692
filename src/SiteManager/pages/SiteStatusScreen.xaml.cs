using SiteManager.dialog;
using Microsoft.Maui.Media;
using Microsoft.Maui.Controls;

namespace SiteManager.pages;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class SiteStatusScreen : ContentPage
{
    public SiteStatusScreen()
    {
        // XAML compilation is skipped here, so this parses the markup at runtime.
        InitializeComponent();
    }
}
