using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;
using Plainer.Maui.Controls;
using Plainer.Maui.Enums;
using SiteManager.pages.modals;

namespace SiteManager.pages;

public partial class MaintenanceScreen : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MaintenanceScreen"/> class.
    /// </summary>
    public MaintenanceScreen()
    {
        // Loads the XAML-defined layout; named controls stay null until this call completes, so
        // keep it first.
        InitializeComponent();
    }
}
