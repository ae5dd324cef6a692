using Microsoft.Maui.Graphics.Platform;
using SiteManager.MAUIclasses;
using CommunityToolkit.Maui.Alerts;
using Plainer.Maui.Controls;

namespace SiteManager.pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OperativeInfoScreen : ContentPage
{
    private sealed partial class Helper { public Helper() { } }
}
