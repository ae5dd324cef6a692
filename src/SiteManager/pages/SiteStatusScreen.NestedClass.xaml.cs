/*
 * Declares a private sealed nested class within SiteStatusScreen whose shown code is only an empty
 * parameterless constructor.
 */
using InputKit.Shared.Controls;
using InputKit.Shared.Validations;
using Microsoft.Maui.Layouts;
using SiteManager.models;
using SiteManager.services;
using System.Net.NetworkInformation;

namespace SiteManager.pages;

public partial class SiteStatusScreen : ContentPage
{
    private sealed partial class ko
    {
        public ko()
        {
        }
    }
}
