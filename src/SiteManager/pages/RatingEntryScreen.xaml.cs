/*
 * Declares a MAUI content page holding a nested class whose only member is an empty constructor.
 */
using Microsoft.Maui.Controls;

namespace SiteManager.pages;

public partial class RatingEntryScreen : ContentPage
{
    private sealed partial class iv
    {
        public iv()
        {
        }
    }
}
