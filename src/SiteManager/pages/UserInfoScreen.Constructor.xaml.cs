/*
 * Sets up the user info page by giving it a UserInfoModel as its binding context, loading the
 * XAML, then building a code-defined view and placing it in MainTemplate. That view is a padded
 * stack whose horizontal row holds one bold black label bound to SITETITLE.
 */
using SiteManager.pages;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Controls.Internals;

namespace SiteManager.pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoScreen : ContentPage
    {
        public UserInfoScreen()
        {
          
            BindingContext = new UserInfoModel(this);
            // This must run before MainTemplate is used below, because it creates the MainTemplate
            // element.
            InitializeComponent();

            // The template is built once here, and its view takes the page's binding context, so
            // SITETITLE is read from the UserInfoModel.
            MainTemplate.Content = (View)OnProfileDataTemplateSelected().CreateContent();

        }


        private DataTemplate OnProfileDataTemplateSelected()
        {
            return new DataTemplate(() =>
            {
                var title = new Label
                {
                    TextColor = Colors.Black,
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                title.SetBinding(Label.TextProperty, "SITETITLE");

                var stack = new StackLayout
                {
                    Padding = 5,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                title
                            }
                        }
                    }
                };

                return stack;
            });
        }

    }
}
