/*
 * Builds the user info page in code: a header, site list and footer, plus loading, side-menu,
 * request and photo overlays in one AbsoluteLayout, where later children draw on top. Side-menu
 * items show or hide by binding IsVisible to a named property of the binding context.
 */
namespace SiteManager.pages;

using Microsoft.Maui.Layouts;
using Models;
using Plugin.NFC;
using System;
using System.Diagnostics.CodeAnalysis;
using utl.apis;
using utl.helper;
using utl.services;

public partial class UserInfoScreen : ContentPage
{
    /// <summary>
    /// These attributes tell the nullable checker that every listed field is assigned once this
    /// method returns, so later code may use them without null checks.
    /// </summary>
    [MemberNotNull(nameof(user_photo))]
    [MemberNotNull(nameof(name))]
    [MemberNotNull(nameof(job))]
    [MemberNotNull(nameof(tel))]
    [MemberNotNull(nameof(email))]
    [MemberNotNull(nameof(listView))]
    [MemberNotNull(nameof(loading_back))]
    [MemberNotNull(nameof(loading))]
    [MemberNotNull(nameof(appnav))]
    [MemberNotNull(nameof(user_photo2))]
    [MemberNotNull(nameof(navname))]
    [MemberNotNull(nameof(rollcall))]
    [MemberNotNull(nameof(Opinfo))]
    [MemberNotNull(nameof(rate))]
    [MemberNotNull(nameof(enroll))]
    [MemberNotNull(nameof(work))]
    [MemberNotNull(nameof(request_site))]
    [MemberNotNull(nameof(request))]
    [MemberNotNull(nameof(picture))]
    [MemberNotNull(nameof(picture_upload))]
    [MemberNotNull(nameof(user_photo_upload))]
    private void InitializeComponent()
    {
        const string iconFont = "FontAwesomeSolid";
        var brandBlue = Color.FromArgb("#0055A5");
        var footerGrey = Color.FromArgb("#666666");
        var footerTint = Color.FromArgb("#11000000");
        var popupGrey = Color.FromArgb("#E1E1E1");

        Title = "UserInfoScreen";

        // Profile header
        user_photo = new Image
        {
            Source = ImageSource.FromFile("no_picture.png"),
            Aspect = Aspect.AspectFill,
            Margin = new Thickness(0),
            HeightRequest = 85,
            WidthRequest = 85,
        };
        name = new Label { Text = "name", FontSize = 16, TextColor = Colors.White, HorizontalOptions = LayoutOptions.Start };
        job = new Label { Text = "Site Manager", FontSize = 16, TextColor = Colors.White, HorizontalOptions = LayoutOptions.Start };
        tel = new Label { Text = "Tel:", FontSize = 16, TextColor = Colors.White, HorizontalOptions = LayoutOptions.Start };
        email = new Label { Text = "Email:", FontSize = 16, TextColor = Colors.White, HorizontalOptions = LayoutOptions.Start };

        var header = new StackLayout
        {
            BackgroundColor = brandBlue,
            Padding = DeviceInfo.Platform == DevicePlatform.iOS ? new Thickness(0, 10, 0, 20)
                : DeviceInfo.Platform == DevicePlatform.Android ? new Thickness(0, 15, 0, 20)
                : new Thickness(0),
            Children =
            {
                new StackLayout
                {
                    Padding = new Thickness(5, 0, 0, 5),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            GestureRecognizers = { Tap(More) },
                            Children =
                            {
                                new Label { Text = "\uF0C9", TextColor = Colors.White, FontSize = 24, FontFamily = iconFont, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 0, 0, 0) },
                                new Image { Source = ImageSource.FromFile("ecicon.png"), Aspect = Aspect.AspectFit, HeightRequest = 30, Margin = new Thickness(7, 0, 0, 0) },
                            },
                        },
                        new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Start,
                            Children =
                            {
                                new Image { Source = ImageSource.FromFile("err.png"), Aspect = Aspect.AspectFit, HeightRequest = 20, Margin = new Thickness(10, 5, 0, 5), HorizontalOptions = LayoutOptions.Start },
                            },
                        },
                    },
                },
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new StackLayout
                        {
                            Padding = new Thickness(10),
                            Children =
                            {
                                new Frame
                                {
                                    BorderColor = Colors.Transparent,
                                    CornerRadius = 40,
                                    HeightRequest = 80,
                                    WidthRequest = 80,
                                    IsClippedToBounds = true,
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Center,
                                    Margin = new Thickness(0, 0, 7, 0),
                                    Content = user_photo,
                                },
                            },
                        },
                        new StackLayout { Children = { name, job, tel, email } },
                    },
                },
                new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(15, 0, 0, 5),
                    GestureRecognizers = { Tap(showphoto_popup) },
                    Children =
                    {
                        new Label { Text = "\uF030", TextColor = Colors.White, FontSize = 30, FontFamily = iconFont, HorizontalOptions = LayoutOptions.Center },
                        new Label { Text = "Update Photo", TextColor = Colors.White, FontSize = 21, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(7, 0, 0, 0) },
                    },
                },
            },
        };

        // Site list
        listView = new CollectionView
        {
            Header = new StackLayout
            {
                Padding = new Thickness(5),
                BackgroundColor = Color.FromArgb("#95EA94"),
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new Label { Text = "Site", TextColor = Colors.Black, FontSize = 13, FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.FillAndExpand },
                        },
                    },
                },
            },
            ItemTemplate = new DataTemplate(new SiteItemTemplate { root = this }.LoadDataTemplate),
        };

        var siteList = new StackLayout
        {
            Padding = new Thickness(10),
            Margin = new Thickness(0, -6, 0, 0),
            VerticalOptions = LayoutOptions.FillAndExpand,
            Children = { listView },
        };

        // Footer
        var requestAccess = new Button
        {
            BackgroundColor = Color.FromArgb("#0097EB"),
            Margin = new Thickness(10, 0, 10, 19),
            CornerRadius = 10,
            Text = "Request Site Access",
            TextColor = Colors.White,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        requestAccess.Clicked += Request_Popup;

        var footer = new StackLayout
        {
            VerticalOptions = LayoutOptions.EndAndExpand,
            BackgroundColor = Colors.White,
            Children =
            {
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { requestAccess },
                },
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(6, 0, 0, 2),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Colors.White,
                    Children =
                    {
                        FooterButton("〈", "Back", new Thickness(0, 0, -3, 0), screenback),
                        FooterButton("\uF015", "Home", new Thickness(0), Dashboard),
                        FooterButton("\uF0C9", "More", new Thickness(-2, 0, 0, 0), More),
                    },
                },
            },
        };

        var mainContent = new StackLayout
        {
            BackgroundColor = Colors.White,
            Children = { header, siteList, footer },
        };
        AbsoluteLayout.SetLayoutBounds(mainContent, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(mainContent, AbsoluteLayoutFlags.All);

        // Loading overlay
        loading_back = new StackLayout
        {
            IsVisible = false,
            BackgroundColor = Color.FromArgb("#80000000"),
        };
        AbsoluteLayout.SetLayoutBounds(loading_back, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(loading_back, AbsoluteLayoutFlags.All);

        loading = new StackLayout
        {
            IsVisible = false,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Frame
                {
                    HasShadow = false,
                    BackgroundColor = Colors.White,
                    HeightRequest = 200,
                    WidthRequest = 200,
                    CornerRadius = 20,
                    BorderColor = Colors.Transparent,
                    Content = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Children =
                        {
                            new Frame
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
                                    WidthRequest = 35,
                                },
                            },
                            new Label { Text = "Loading Please wait ...", TextColor = brandBlue },
                        },
                    },
                },
            },
        };
        AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(loading, new Rect(0.5, 0.5, 1, 1));

        // Side menu
        user_photo2 = new Image
        {
            Source = ImageSource.FromFile("no_picture.png"),
            Aspect = Aspect.AspectFill,
            Margin = new Thickness(0),
            HeightRequest = 45,
            WidthRequest = 45,
        };
        navname = new Label
        {
            Text = "test",
            VerticalOptions = LayoutOptions.Center,
            FontSize = 19,
            TextColor = Colors.White,
        };

        var menuHeader = new StackLayout
        {
            Background = new SolidColorBrush(brandBlue),
            Padding = new Thickness(0, 0, 0, 20),
            HorizontalOptions = LayoutOptions.Fill,
            GestureRecognizers = { Tap(More) },
            Children =
            {
                new StackLayout
                {
                    Padding = new Thickness(7, 20, 0, 5),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Image { Source = ImageSource.FromFile("ecicon.png"), Aspect = Aspect.AspectFit, HeightRequest = 25, Margin = new Thickness(3, 0, 9, 0) },
                        new Image { Source = ImageSource.FromFile("err.png"), Aspect = Aspect.AspectFit, HeightRequest = 29 },
                    },
                },
                new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label
                        {
                            Text = "〈",
                            FontFamily = iconFont,
                            TextColor = Colors.White,
                            FontSize = 23,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Padding = new Thickness(0, 0, 9, 0),
                        },
                        new Frame
                        {
                            BorderColor = Colors.Transparent,
                            CornerRadius = 12,
                            HeightRequest = 45,
                            WidthRequest = 45,
                            IsClippedToBounds = true,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = new Thickness(0, 0, 7, 0),
                            Content = user_photo2,
                        },
                        navname,
                    },
                },
            },
        };

        var homeItem = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            BackgroundColor = Colors.White,
            Padding = new Thickness(4, 5, 0, 5),
            GestureRecognizers = { Tap(Dashboard) },
            Children =
            {
                new Frame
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
                        FontFamily = iconFont,
                        TextColor = Colors.White,
                        FontSize = 23,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                    },
                },
                MenuLabel("  Home"),
            },
        };

        rollcall = MenuItem("Rollcall", "roll.png", "  Rollcall", RollCall);
        Opinfo = MenuItem("Opinfo", "info.png", "  Operative Info", OpertiveInfo);
        rate = MenuItem("Rate", "rate.png", "  Rate", RateButton);
        enroll = MenuItem("Enroll", "nfc.png", "  Enroll Operative", InrRoll_Clicked);
        work = MenuItem("Project", "work.png", "  Work Ready", ProjectInfo);
        var errorQueue = MenuItem("Errorque", "que.png", "  Error Que", Error_Que_Clicked);
        var allocation = MenuItem("DA", "alloc.png", "  Daily Allocation", Allocations);
        var audit = MenuItem("HSAudit", "hs.png", "  H&S Audit", HSAudit);

        appnav = new StackLayout
        {
            IsVisible = false,
            Opacity = 0,
            BackgroundColor = Colors.White,
            Children =
            {
                menuHeader,
                new StackLayout
                {
                    BackgroundColor = Colors.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { homeItem, rollcall, Opinfo, rate, enroll, work, errorQueue, allocation, audit },
                },
            },
        };
        AbsoluteLayout.SetLayoutBounds(appnav, new Rect(0, 0.5, 0.7, 1));
        AbsoluteLayout.SetLayoutFlags(appnav, AbsoluteLayoutFlags.SizeProportional);

        // Request site pop-up
        request = new Plainer.Maui.Controls.EntryView
        {
            TextColor = brandBlue,
            Keyboard = Keyboard.Default,
            FontSize = 20,
            MaxLength = 5,
            ReturnType = ReturnType.Done,
        };

        var requestButton = new Button
        {
            Text = "Request",
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#008000"),
            CornerRadius = 8,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(0, 0, 2, 0),
        };
        requestButton.Clicked += Request_Site;

        var cancelButton = new Button
        {
            Text = "Cancel",
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#8E8E8E"),
            CornerRadius = 8,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(1, 0, 0, 0),
        };
        cancelButton.Clicked += Cancel_Request;

        request_site = new StackLayout
        {
            IsVisible = false,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Frame
                {
                    HasShadow = false,
                    BackgroundColor = popupGrey,
                    WidthRequest = 280,
                    CornerRadius = 15,
                    BorderColor = Colors.Transparent,
                    Content = new StackLayout
                    {
                        Children =
                        {
                            new Label { Text = "Request Site", TextColor = Colors.Black, FontSize = 16 },
                            new Frame
                            {
                                BorderColor = Colors.Transparent,
                                CornerRadius = 8,
                                Padding = new Thickness(5),
                                BackgroundColor = Colors.White,
                                HeightRequest = 60,
                                Content = request,
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(0, 10, 0, 0),
                                Children = { requestButton, cancelButton },
                            },
                        },
                    },
                },
            },
        };
        AbsoluteLayout.SetLayoutFlags(request_site, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(request_site, new Rect(0.5, 0.5, 1, 1));

        // Photo source pop-up
        var closePicture = new Button
        {
            Margin = new Thickness(10, 7, 10, 0),
            BackgroundColor = Colors.DimGray,
            Text = "Close",
            TextColor = Colors.White,
            FontSize = 20,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        closePicture.Clicked += showphoto_popup;

        picture = new StackLayout
        {
            IsVisible = false,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Frame
                {
                    HasShadow = false,
                    BackgroundColor = popupGrey,
                    WidthRequest = 270,
                    CornerRadius = 15,
                    BorderColor = Colors.Transparent,
                    Content = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 270,
                        Children =
                        {
                            new Label { Text = "Upload Picture", TextColor = Colors.Black, FontSize = 16, Margin = new Thickness(13, 0, 0, 5) },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(10, 0, 10, 0),
                                Children =
                                {
                                    new Frame
                                    {
                                        HasShadow = false,
                                        BackgroundColor = Color.FromArgb("#0073B7"),
                                        CornerRadius = 5,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        HeightRequest = 80,
                                        IsClippedToBounds = true,
                                        GestureRecognizers = { Tap(TakePhoto) },
                                        Content = new Label { Text = "\uF030", TextColor = Colors.White, FontSize = 30, FontFamily = iconFont, HorizontalOptions = LayoutOptions.Center },
                                    },
                                    new Frame
                                    {
                                        HasShadow = false,
                                        BackgroundColor = Colors.LightSeaGreen,
                                        CornerRadius = 5,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        HeightRequest = 80,
                                        IsClippedToBounds = true,
                                        GestureRecognizers = { Tap(SelectPhoto) },
                                        Content = new Label { Text = "\uF03E", TextColor = Colors.White, FontSize = 30, FontFamily = iconFont, HorizontalOptions = LayoutOptions.Center },
                                    },
                                },
                            },
                            closePicture,
                        },
                    },
                },
            },
        };
        AbsoluteLayout.SetLayoutFlags(picture, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(picture, new Rect(0.5, 0.5, 1, 1));

        // Photo preview pop-up
        user_photo_upload = new Image
        {
            Source = ImageSource.FromFile("no_picture.png"),
            Aspect = Aspect.AspectFit,
            Margin = new Thickness(0),
            HeightRequest = 180,
            WidthRequest = 180,
        };

        var saveButton = new Button
        {
            BackgroundColor = Colors.Green,
            Margin = new Thickness(5, 0, 2, 0),
            CornerRadius = 10,
            Text = "Save",
            TextColor = Colors.White,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        saveButton.Clicked += upload_action;

        var closeUpload = new Button
        {
            BackgroundColor = Colors.Red,
            Margin = new Thickness(2, 0, 5, 0),
            CornerRadius = 10,
            Text = "Close",
            TextColor = Colors.White,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        closeUpload.Clicked += upload_action;

        picture_upload = new StackLayout
        {
            IsVisible = false,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Frame
                {
                    HasShadow = false,
                    BackgroundColor = popupGrey,
                    WidthRequest = 250,
                    CornerRadius = 15,
                    BorderColor = Colors.Transparent,
                    Content = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 250,
                        Padding = new Thickness(5, 0, 5, 0),
                        Children =
                        {
                            new Label { Text = "Upload Picture", TextColor = Colors.Black, FontSize = 16, Margin = new Thickness(0, 0, 0, 10) },
                            new Frame
                            {
                                BorderColor = Colors.Transparent,
                                CornerRadius = 10,
                                HeightRequest = 150,
                                WidthRequest = 150,
                                IsClippedToBounds = true,
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                Content = user_photo_upload,
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(0, 10, 0, 0),
                                Children = { saveButton, closeUpload },
                            },
                        },
                    },
                },
            },
        };
        AbsoluteLayout.SetLayoutFlags(picture_upload, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(picture_upload, new Rect(0.5, 0.5, 1, 1));

        Content = new AbsoluteLayout
        {
            Children = { mainContent, loading_back, loading, appnav, request_site, picture, picture_upload },
        };

        TapGestureRecognizer Tap(EventHandler<TappedEventArgs> handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            return tap;
        }

        StackLayout FooterButton(string glyph, string text, Thickness margin, EventHandler<TappedEventArgs> tapped) => new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = footerTint,
            Margin = margin,
            Padding = new Thickness(0, 5, 0, 5),
            GestureRecognizers = { Tap(tapped) },
            Children =
            {
                new Label { Text = glyph, TextColor = footerGrey, FontSize = 24, FontFamily = iconFont, HorizontalOptions = LayoutOptions.Center },
                new Label { Text = text, TextColor = footerGrey, FontSize = 16, HorizontalOptions = LayoutOptions.Center },
            },
        };

        Label MenuLabel(string text) => new Label
        {
            Text = text,
            VerticalOptions = LayoutOptions.Center,
            FontSize = 22,
            TextColor = brandBlue,
            FontAttributes = FontAttributes.Bold,
        };

        StackLayout MenuItem(string visibleWhen, string image, string text, EventHandler<TappedEventArgs> tapped)
        {
            var item = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Colors.White,
                Padding = new Thickness(4, 5, 0, 5),
                GestureRecognizers = { Tap(tapped) },
                Children =
                {
                    new Image { Source = ImageSource.FromFile(image), WidthRequest = 40, HeightRequest = 40 },
                    MenuLabel(text),
                },
            };
            item.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibleWhen));
            return item;
        }
    }
}
