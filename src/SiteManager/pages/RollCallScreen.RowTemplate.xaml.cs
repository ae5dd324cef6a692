/*
 * Builds the visual tree for one list row: an outer vertical layout with vertical padding whose
 * background colour comes from a converter, wrapping a horizontal line of three bold black labels
 * bound to Name, JOB_TITLE and LAST_CLOCK. The converter is found by key through FindResource,
 * which searches parentValues in order before falling back to the running application's resources.
 */
namespace SiteManager.pages;

using System.Collections.Concurrent;
using Microsoft.Maui.Layouts;
using SiteManager.dbf.Entities;
using SiteManager.dbf.tables;
using SiteManager.Handlers;
using SiteManager.utl.converters;
using SiteManager.utl.dialogs;
using SiteManager.utl.DU;
using SiteManager.utl.enums;
using SiteManager.utl.errors;
using SiteManager.utl.extensions;

public partial class RollCallScreen : ContentPage {

	private sealed partial class RowTemplate {

	internal object LoadDataTemplate() {

	StackLayout stackLayout1 = new StackLayout();

	StackLayout stackLayout = new StackLayout();

	// The "." path hands the whole row item to the converter, so the background can depend on any
	// of its values.
	Binding rowColorBinding = new Binding(".", converter: (IValueConverter)FindResource("RowColorConverter"));
	stackLayout.SetBinding(VisualElement.BackgroundColorProperty, rowColorBinding);
	stackLayout.Padding = new Thickness(0.0, 4.0, 0.0, 4.0);
	stackLayout1.Orientation = StackOrientation.Horizontal;
	stackLayout1.VerticalOptions = LayoutOptions.CenterAndExpand;

	Label nameLabel = new Label();
	nameLabel.SetBinding(Label.TextProperty, "Name");
	nameLabel.TextColor = Colors.Black;
	nameLabel.FontSize = 13.0;
	nameLabel.FontAttributes = FontAttributes.Bold;
	// The name label expands to take whatever width the fixed 130 and 50 unit labels leave, which
	// keeps those two columns aligned across rows.
	nameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
	stackLayout1.Children.Add(nameLabel);

	Label jobTitleLabel = new Label();
	jobTitleLabel.SetBinding(Label.TextProperty, "JOB_TITLE");
	jobTitleLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
	jobTitleLabel.TextColor = Colors.Black;
	jobTitleLabel.FontAttributes = FontAttributes.Bold;
	jobTitleLabel.WidthRequest = 130.0;
	stackLayout1.Children.Add(jobTitleLabel);

	Label lastClockLabel = new Label();
	lastClockLabel.SetBinding(Label.TextProperty, "LAST_CLOCK");
	lastClockLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
	lastClockLabel.TextColor = Colors.Black;
	lastClockLabel.FontAttributes = FontAttributes.Bold;
	lastClockLabel.WidthRequest = 50.0;
	lastClockLabel.HorizontalOptions = LayoutOptions.End;
	stackLayout1.Children.Add(lastClockLabel);

	stackLayout.Children.Add(stackLayout1);
	return stackLayout;
	}

	private object FindResource(string key) {
		// The first parent holding the key wins; for each parent its own resources are checked
		// before application resources.
		if (parentValues != null) {
			foreach (object parent in parentValues) {
				if (parent is VisualElement element && element.Resources.TryGetValue(key, out object elementValue))
					return elementValue;
				if (parent is Application application && application.Resources.TryGetValue(key, out object applicationValue))
					return applicationValue;
			}
		}
		// This stays null when there is no current application or the key is missing.
		object value = null;
		Application.Current?.Resources.TryGetValue(key, out value);
		return value;
	}
	}
}
