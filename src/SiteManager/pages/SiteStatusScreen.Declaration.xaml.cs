using Microsoft.Maui.Controls;
using Microsoft.Azure.CognitiveServices.Vision.Face.Models;

namespace SiteManager.pages
{
    public partial class SiteStatusScreen : ContentPage
    {
    }
}
