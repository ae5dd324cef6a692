/*
 * Constructs the rating entry page and loads its compiled XAML layout.
 */
using SiteManager.data;
using SiteManager.functions;

namespace SiteManager.pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RatingEntryScreen : ContentPage
{
	public RatingEntryScreen(string ratable)
	{
		// Builds the XAML-defined controls, which must exist before any named element is used.
		InitializeComponent();
	}
}
