/*
 * Builds the whole page in code: a main list under a branded header with bottom tabs, then a
 * dimmed loading overlay, a slide-out menu and an operative details popup, all in one
 * AbsoluteLayout where each later child is drawn above the earlier ones. The id constructor hands
 * the overlay, menu and popup views to the default WeakReferenceMessenger as a Window message,
 * then starts loading that operative through API.doStaff_ScanLocal. ShowUP later fills the popup
 * from a Job: photo, detail labels, the kin section and a sorted training list.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using SiteManager.net;
using SiteManager.obj;
using SiteManager.utl;
using SiteManager.utl.Renderers;
using System;
using System.Linq;
using iOSSpecific = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace SiteManager.pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OperativeInfoScreen : ContentPage
{
    Label ScreenTitle;
    ListView listView;
    StackLayout loading_back;
    StackLayout loading;
    StackLayout appnav;
    Image user_photo2;
    Label navname;
    StackLayout rollcall;
    StackLayout Opinfo;
    StackLayout rate;
    StackLayout enroll;
    StackLayout work;
    StackLayout operative_popup;
    Frame loading_pic;
    Image Op_pic;
    Label Op_Badge;
    Label Op_Name;
    Label Op_Job;
    Label Op_Sub;
    StackLayout kin;
    ListView kinlist;
    StackLayout training;
    ListView traininglist;

    WeakReferenceMessenger messenger;
    public OperativeInfoScreen()
    {
        InitializeComponent();
        messenger = WeakReferenceMessenger.Default;
	}

    /// <summary>
    /// Chaining to this() runs InitializeComponent first, so every field placed in the message
    /// below is already built rather than null.
    /// </summary>
    public OperativeInfoScreen(long id):this()
    {
        // The message is sent before loadIDDocInf starts, so anything that receives it already
        // holds the popup and loading views when the scan begins.
        messenger.Send<Window>(new Window { Popup = operative_popup, Loading_pic = loading_pic, Loading_screen = loading_back, Loading = loading, AppNav = appnav, NavOpInfo = Opinfo, NavRate = rate, NavEnroll = enroll, NavWorkReady = work, NavRollcall = rollcall, NavUsername = navname, NavPhoto2 = user_photo2, ScreenTitle = ScreenTitle });
        Title = "OperativeInfoScreen";
        loadIDDocInf(id);
    }

    /// <summary>
    /// The order of root.Children.Add calls sets stacking: main first at the bottom,
    /// operative_popup last on top.
    /// </summary>
    void InitializeComponent()
    {
        Color brandBlue = Color.FromArgb("#0055A5");
        Color tabShade = Color.FromArgb("#11000000");
        Color tabText = Color.FromArgb("#666666");
        Color overlay = Color.FromArgb("#80000000");
        Color sectionHeader = Color.FromArgb("#94C0DB");

        Title = "OperativeInfoScreen";
        Resources.Add("TrainingColorConverter", new TrainingColorConverter());

        var root = new AbsoluteLayout();

        // Main screen
        var main = new StackLayout { BackgroundColor = Colors.White };
        AbsoluteLayout.SetLayoutBounds(main, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(main, AbsoluteLayoutFlags.All);

        var header = new StackLayout
        {
            BackgroundColor = brandBlue,
            Padding = DeviceInfo.Platform == DevicePlatform.Android ? new Thickness(0, 5, 0, 0) : new Thickness(0)
        };
        var headerRow = new StackLayout { Padding = new Thickness(5, 0, 0, 5), Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
        var menuButton = new StackLayout { Orientation = StackOrientation.Horizontal };
        var menuTap = new TapGestureRecognizer();
        menuTap.Tapped += More;
        menuButton.GestureRecognizers.Add(menuTap);
        menuButton.Children.Add(new Label { Text = "\uF0C9", TextColor = Colors.White, FontSize = 24, FontFamily = "FontAwesomeSolid", VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 0, 0, 0) });
        menuButton.Children.Add(new Image { Source = ImageSource.FromFile("ecicon.png"), Aspect = Aspect.AspectFit, HeightRequest = 30, Margin = new Thickness(7, 0, 0, 0) });
        headerRow.Children.Add(menuButton);
        var titleStack = new StackLayout { HorizontalOptions = LayoutOptions.Start };
        titleStack.Children.Add(new Image { Source = ImageSource.FromFile("err.png"), Aspect = Aspect.AspectFit, HeightRequest = 20, Margin = new Thickness(10, 5, 0, 5), HorizontalOptions = LayoutOptions.Start });
        ScreenTitle = new Label { Margin = new Thickness(11, -5, 0, 5), Text = "Daliy Allocation", FontSize = 14, FontAttributes = FontAttributes.Bold, TextColor = Colors.White };
        titleStack.Children.Add(ScreenTitle);
        headerRow.Children.Add(titleStack);
        header.Children.Add(headerRow);
        main.Children.Add(header);

        var listHolder = new StackLayout { Padding = new Thickness(10), Margin = new Thickness(0, 6, 0, 0), HorizontalOptions = LayoutOptions.FillAndExpand };
        listView = new ListView
        {
            SeparatorColor = brandBlue,
            SeparatorVisibility = SeparatorVisibility.Default,
            HasUnevenRows = true,
            ItemTemplate = new DataTemplate(LoadListViewTemplate)
        };
        listView.SetValue(iOSSpecific.ListView.SeparatorStyleProperty, iOSSpecific.SeparatorStyle.FullWidth);
        listHolder.Children.Add(listView);
        main.Children.Add(listHolder);

        // Bottom navigation bar
        StackLayout CreateTab(string icon, string caption, EventHandler<TappedEventArgs> tapped)
        {
            var tab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = tabShade,
                Padding = new Thickness(0, 5, 0, 5)
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            tab.GestureRecognizers.Add(tap);
            tab.Children.Add(new Label { Text = icon, TextColor = tabText, FontSize = 24, FontFamily = "FontAwesomeSolid", HorizontalOptions = LayoutOptions.Center });
            tab.Children.Add(new Label { Text = caption, TextColor = tabText, FontSize = 16, HorizontalOptions = LayoutOptions.Center });
            return tab;
        }

        var footer = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand, BackgroundColor = Colors.White };
        var tabs = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Padding = new Thickness(6, 0, 0, 2),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Colors.White
        };
        var backTab = CreateTab("〈", "Back", screenback);
        backTab.Margin = new Thickness(0, 0, -3, 0);
        tabs.Children.Add(backTab);
        tabs.Children.Add(CreateTab("\uF015", "Home", Dashboard));
        var moreTab = CreateTab("\uF0C9", "More", More);
        moreTab.Margin = new Thickness(-2, 0, 0, 0);
        tabs.Children.Add(moreTab);
        footer.Children.Add(tabs);
        main.Children.Add(footer);
        root.Children.Add(main);

        // Dimmed background while loading
        loading_back = new StackLayout { IsVisible = false, BackgroundColor = overlay };
        AbsoluteLayout.SetLayoutBounds(loading_back, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(loading_back, AbsoluteLayoutFlags.All);
        root.Children.Add(loading_back);

        // Loading box
        loading = new StackLayout { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(loading, new Rect(0.5, 0.5, 1, 1));
        var loadingBox = new Frame
        {
            HasShadow = false,
            BackgroundColor = Colors.White,
            HeightRequest = 200,
            WidthRequest = 200,
            CornerRadius = 20,
            BorderColor = Colors.Transparent
        };
        var loadingContent = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        loadingContent.Children.Add(new Frame
        {
            HasShadow = false,
            BackgroundColor = Colors.White,
            HeightRequest = 40,
            WidthRequest = 40,
            BorderColor = Colors.Transparent,
            Content = new ActivityIndicator
            {
                IsRunning = true,
                IsEnabled = true,
                Color = brandBlue,
                BackgroundColor = Colors.Transparent,
                HeightRequest = 35,
                WidthRequest = 35
            }
        });
        loadingContent.Children.Add(new Label { Text = "Loading Please wait ...", TextColor = brandBlue });
        loadingBox.Content = loadingContent;
        loading.Children.Add(loadingBox);
        root.Children.Add(loading);

        // Slide-out menu
        appnav = new StackLayout { IsVisible = false, Opacity = 0, BackgroundColor = Colors.White };
        AbsoluteLayout.SetLayoutBounds(appnav, new Rect(0, 0.5, 0.7, 1));
        AbsoluteLayout.SetLayoutFlags(appnav, AbsoluteLayoutFlags.SizeProportional);

        var navHeader = new StackLayout
        {
            Background = new SolidColorBrush(brandBlue),
            Padding = new Thickness(0, 0, 0, 20),
            HorizontalOptions = LayoutOptions.Fill
        };
        var navHeaderTap = new TapGestureRecognizer();
        navHeaderTap.Tapped += More;
        navHeader.GestureRecognizers.Add(navHeaderTap);
        var navLogos = new StackLayout { Padding = new Thickness(7, 20, 0, 5), Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
        navLogos.Children.Add(new Image { Source = ImageSource.FromFile("ecicon.png"), Aspect = Aspect.AspectFit, HeightRequest = 25, Margin = new Thickness(3, 0, 9, 0) });
        navLogos.Children.Add(new Image { Source = ImageSource.FromFile("err.png"), Aspect = Aspect.AspectFit, HeightRequest = 29 });
        navHeader.Children.Add(navLogos);
        var navUser = new StackLayout { HorizontalOptions = LayoutOptions.Start, Padding = new Thickness(10, 0, 0, 0), Orientation = StackOrientation.Horizontal };
        navUser.Children.Add(new Label
        {
            Text = "〈",
            FontFamily = "FontAwesomeSolid",
            TextColor = Colors.White,
            FontSize = 23,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Padding = new Thickness(0, 0, 9, 0)
        });
        user_photo2 = new Image
        {
            Source = ImageSource.FromFile("no_picture.png"),
            Aspect = Aspect.AspectFill,
            Margin = new Thickness(0),
            HeightRequest = 45,
            WidthRequest = 45
        };
        navUser.Children.Add(new Frame
        {
            BorderColor = Colors.Transparent,
            CornerRadius = 12,
            HeightRequest = 45,
            WidthRequest = 45,
            IsClippedToBounds = true,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(0, 0, 7, 0),
            Content = user_photo2
        });
        navname = new Label { Text = "test", VerticalOptions = LayoutOptions.Center, FontSize = 19, TextColor = Colors.White };
        navUser.Children.Add(navname);
        navHeader.Children.Add(navUser);
        appnav.Children.Add(navHeader);

        var navItems = new StackLayout
        {
            BackgroundColor = Colors.White,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        var homeItem = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Colors.White, Padding = new Thickness(4, 5, 0, 5) };
        var homeTap = new TapGestureRecognizer();
        homeTap.Tapped += Dashboard;
        homeItem.GestureRecognizers.Add(homeTap);
        homeItem.Children.Add(new Frame
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            BackgroundColor = brandBlue,
            CornerRadius = 5,
            BorderColor = Colors.Transparent,
            HeightRequest = 40,
            WidthRequest = 40,
            IsClippedToBounds = true,
            HorizontalOptions = LayoutOptions.Center,
            HasShadow = false,
            VerticalOptions = LayoutOptions.Center,
            Content = new Label
            {
                Text = "\uF015",
                FontFamily = "FontAwesomeSolid",
                TextColor = Colors.White,
                FontSize = 23,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            }
        });
        homeItem.Children.Add(new Label { Text = "  Home", VerticalOptions = LayoutOptions.Center, FontSize = 22, TextColor = brandBlue, FontAttributes = FontAttributes.Bold });
        navItems.Children.Add(homeItem);

        StackLayout CreateMenuItem(string visibleBinding, string image, string caption, EventHandler<TappedEventArgs> tapped)
        {
            var item = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Colors.White, Padding = new Thickness(4, 5, 0, 5) };
            item.SetBinding(VisualElement.IsVisibleProperty, visibleBinding);
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            item.GestureRecognizers.Add(tap);
            item.Children.Add(new Image { Source = ImageSource.FromFile(image), WidthRequest = 40, HeightRequest = 40 });
            item.Children.Add(new Label { Text = caption, VerticalOptions = LayoutOptions.Center, FontSize = 22, TextColor = brandBlue, FontAttributes = FontAttributes.Bold });
            return item;
        }

        rollcall = CreateMenuItem("Rollcall", "roll.png", "  Rollcall", RollCall);
        navItems.Children.Add(rollcall);
        Opinfo = CreateMenuItem("Opinfo", "info.png", "  Operative Info", OpertiveInfo);
        navItems.Children.Add(Opinfo);
        rate = CreateMenuItem("Rate", "rate.png", "  Rate", RateButton);
        navItems.Children.Add(rate);
        enroll = CreateMenuItem("Enroll", "nfc.png", "  Enroll Operative", InrRoll_Clicked);
        navItems.Children.Add(enroll);
        work = CreateMenuItem("Project", "work.png", "  Work Ready", ProjectInfo);
        navItems.Children.Add(work);
        navItems.Children.Add(CreateMenuItem("Errorque", "que.png", "  Error Que", Error_Que_Clicked));
        navItems.Children.Add(CreateMenuItem("DA", "alloc.png", "  Daily Allocation", Allocations));
        navItems.Children.Add(CreateMenuItem("HSAudit", "hs.png", "  H&S Audit", HSAudit));
        appnav.Children.Add(navItems);
        root.Children.Add(appnav);

        // Operative details popup
        operative_popup = new StackLayout { Padding = new Thickness(10, 60, 10, 10), BackgroundColor = overlay, IsVisible = false };
        AbsoluteLayout.SetLayoutBounds(operative_popup, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(operative_popup, AbsoluteLayoutFlags.All);
        var popupFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HasShadow = false,
            BackgroundColor = Color.FromArgb("#E1E1E1"),
            CornerRadius = 15,
            BorderColor = Colors.Transparent
        };
        var popupContent = new StackLayout();

        var operativeRow = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 0, 0, 50) };
        loading_pic = new Frame
        {
            HasShadow = false,
            BackgroundColor = brandBlue,
            HeightRequest = 80,
            WidthRequest = 80,
            BorderColor = Colors.Transparent,
            Content = new ActivityIndicator
            {
                IsRunning = true,
                IsEnabled = true,
                Color = Colors.White,
                BackgroundColor = Colors.Transparent,
                HeightRequest = 35,
                WidthRequest = 35
            }
        };
        operativeRow.Children.Add(loading_pic);
        Op_pic = new Image { Source = ImageSource.FromFile("no_picture.png"), WidthRequest = 96, HeightRequest = 96, IsVisible = false };
        operativeRow.Children.Add(Op_pic);
        var operativeDetails = new StackLayout { Padding = new Thickness(8, 0, 0, 0) };
        Op_Badge = new Label { Text = "Badge:", TextColor = Colors.Black, FontSize = 16 };
        operativeDetails.Children.Add(Op_Badge);
        Op_Name = new Label { Text = "Name:", TextColor = Colors.Black, FontSize = 16 };
        operativeDetails.Children.Add(Op_Name);
        Op_Job = new Label { Text = "Job:", TextColor = Colors.Black, FontSize = 16 };
        operativeDetails.Children.Add(Op_Job);
        Op_Sub = new Label { Text = "Sub-Contractor:", TextColor = Colors.Black, FontSize = 16 };
        operativeDetails.Children.Add(Op_Sub);
        operativeRow.Children.Add(operativeDetails);
        popupContent.Children.Add(operativeRow);

        kin = new StackLayout
        {
            Margin = new Thickness(0, 10, 0, 0),
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.Start,
            HeightRequest = 120
        };
        var kinHeader = new StackLayout { BackgroundColor = sectionHeader, Padding = new Thickness(5, 0, 0, 0), HeightRequest = 30 };
        kinHeader.Children.Add(new Label
        {
            Text = "Next Of Kin",
            TextColor = Colors.Black,
            FontAttributes = FontAttributes.Bold,
            FontSize = 21,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        });
        kinlist = new ListView
        {
            SeparatorColor = brandBlue,
            BackgroundColor = Colors.Transparent,
            SeparatorVisibility = SeparatorVisibility.None,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HasUnevenRows = true,
            Header = kinHeader,
            ItemTemplate = new DataTemplate(LoadKinTemplate)
        };
        kinlist.SetValue(iOSSpecific.ListView.SeparatorStyleProperty, iOSSpecific.SeparatorStyle.FullWidth);
        kin.Children.Add(kinlist);
        popupContent.Children.Add(kin);

        training = new StackLayout { Margin = new Thickness(0, 10, 0, 0), VerticalOptions = LayoutOptions.FillAndExpand };
        var trainingHeader = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            BackgroundColor = sectionHeader,
            Padding = new Thickness(5, 0, 0, 0),
            HeightRequest = 30
        };
        trainingHeader.Children.Add(new Label
        {
            Text = "Training",
            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        });
        traininglist = new ListView
        {
            SeparatorColor = Colors.Black,
            BackgroundColor = Colors.Transparent,
            SeparatorVisibility = SeparatorVisibility.Default,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HasUnevenRows = true,
            Header = trainingHeader,
            ItemTemplate = new DataTemplate(LoadTrainingTemplate)
        };
        traininglist.SetValue(iOSSpecific.ListView.SeparatorStyleProperty, iOSSpecific.SeparatorStyle.FullWidth);
        training.Children.Add(traininglist);
        popupContent.Children.Add(training);

        var closeRow = new StackLayout { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.EndAndExpand };
        var closeButton = new Button
        {
            Text = "Close",
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#8E8E8E"),
            CornerRadius = 8,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        closeButton.Clicked += Cancel_Request;
        closeRow.Children.Add(closeButton);
        popupContent.Children.Add(closeRow);

        popupFrame.Content = popupContent;
        operative_popup.Children.Add(popupFrame);
        root.Children.Add(operative_popup);

        Content = root;
    }

    /// <summary>
    /// This is async void, so the caller cannot await it. An exception from the scan is logged,
    /// the popup's spinner stops and the user is told.
    /// </summary>
    async void loadIDDocInf(long id)
    {
        try
        {
            await API.doStaff_ScanLocal(id);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.ToString());
            // Only the spinner is hidden here. Op_pic stays hidden, so the popup keeps its default
            // labels.
            loading_pic.IsVisible = false;
            await DisplayAlert("Error", "Unable to load the operative's details", "OK");
        }        
    }

    public void ShowUP(Job j)
    {
        // The spinner is swapped for the photo before any field is filled.
        Op_pic.IsVisible = true;
        loading_pic.IsVisible = false;

        var formsImage = API.StringToImageSource(j.Photo);
        Op_pic.Source = formsImage;
        Op_Badge.Text = "Badge: " + j.Badge;
        Op_Name.Text = "Name: " + j.Forename + " " + j.Surname;
        Op_Job.Text = "Job: " + j.Job_Title + " (" + j.Position + ")";
        Op_Sub.Text = "Sub-Contractor: " + j.SubContractorName;

        // Each call appends new views to kin rather than replacing earlier ones.
        kin.Children.Add(new Label { Text = "Next Of Kin: \n" + j.Emergency_Name + "\n" + j.Emergency_Number + "\n" + j.Emergency_Phone_Number + "\n" + j.Emergency_Relationship });
        kin.Children.Add(new Label { Text = "\n\n Site Induction:\n" });

        // Each CreateContent call makes a fresh view from the main list's template. The cast
        // throws InvalidCastException if that view is of another type.
        SiteInductionTextRenderer siteInductionRenderer = (SiteInductionTextRenderer)listView.ItemTemplate.CreateContent();
        siteInductionRenderer.BindingContext = j;
        // Add the rendered view to kin
        kin.Children.Add(siteInductionRenderer);
        kin.Children.Add(new Label { Text = "\n\n\n Emergency Information \n" });
        
        // Render Emergency Medical Information using the renderer
        GenericTextRenderer renderer = (GenericTextRenderer)listView.ItemTemplate.CreateContent();
        
        // Only the exact string "Yes" uses the condition text. Null, "yes" or any other value
        // gives "No Medical Conditions.".
        var injuryElement = new InductionElement 
        { 
            Body = j.Emergency_Medical_Conditions == "Yes" ? j.Emergency_Medical_Conditions_Text : "No Medical Conditions.",
            Item = "Injury" 
        };
        renderer.BindingContext = injuryElement;
        
        // Add the rendered view to kin
        kin.Children.Add(renderer);

        // A null matrix leaves the training list's ItemsSource as it was.
        if (j.TrainingMatrix != null)
        {
            // false sorts before true, so entries whose level is neither "1" nor "2" come first.
            // For example, levels "3" and "1" put the "3" entry on top, and each group is then
            // ordered by RequiredTraining.
            var sortedTraining = j.TrainingMatrix.OrderBy(o => (o.RequiredLevel == "1" || o.RequiredLevel == "2"))
                                                 .ThenBy(o => o.RequiredTraining)
                                                 .ToList();
            traininglist.ItemsSource = sortedTraining.Cast<dynamic>().ToList();
        }

    }
}
