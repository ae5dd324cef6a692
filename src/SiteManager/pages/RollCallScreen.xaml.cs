using Microsoft.Maui.Layouts;

namespace SiteManager.pages;

public partial class RollCallScreen : ContentPage
{
	public RollCallScreen()
	{
		InitializeComponent();

		Title = (PlatformRenderers.GetDevice() == "Tablet") ? "Rollcall" : "RollCallScreen";

		Resources.Add("RowColorConverter", new utl.Renderers.RowColorConverter());
		Resources.Add("LineColorConverter", new utl.Renderers.LineColorConverter());

        var hairlineSeparator = new Style(typeof(StackLayout));
        hairlineSeparator.Setters.Add(new Setter
        {
            Property = VisualElement.HeightRequestProperty,
            Value = utl.Renderers.Sizes.Hairline
        });
        hairlineSeparator.Setters.Add(new Setter
        {
            Property = View.HorizontalOptionsProperty,
            Value = LayoutOptions.FillAndExpand
        });

        Resources.Add("hairlineSeparator", hairlineSeparator);

    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        
        if (utl.Globals.appActv) { OpRoll(); } else { ScreenTitle.Text = utl.Globals.lastSite; }

        clock_back.IsVisible = true;
    }


    protected override bool OnBackButtonPressed()
    {
        if (appnav.IsVisible == true) { appnav.IsVisible = false; return true; } else { return false; }
    }

    public async void Dashboard(object sender, EventArgs e)
    {
        App.MPage.FlyoutIsPresented = false;
        if (App.MPage.Detail is pages.HomePage)
        {
        }
        else
        {

            await App.MPage.Detail.Navigation.PushAsync(new HomePage());
        }
    }

    async void More(object sender, EventArgs e)
    {
        await App.MPage.Detail.Navigation.PushAsync(new WorkerPage());
    }



    async void RollCall(object sender, EventArgs e)
    {
        await App.MPage.Detail.Navigation.PushAsync(new RollCallScreen());
    }

    async void OpertiveInfo(object sender, EventArgs e)
    {
        await App.MPage.Detail.Navigation.PushAsync(new infopages.OperativeInfo());
    }

    async void RateButton(object sender, EventArgs e)
    {
        await App.MPage.Detail.Navigation.PushAsync(new infopages.RateCard());
    }


    async void InrRoll_Clicked(object sender, EventArgs e)
    {
        await App.MPage.Detail.Navigation.PushAsync(new RollCallEnroll()
        {
            Title = "CardScreen"
        });
    }

    async void ProjectInfo(object sender, EventArgs e)
    {
        crosspages.ProjectPager gQrCode = new crosspages.ProjectPager();
        await PopupNavigation.Instance.PushAsync(gQrCode);
        appnav.IsVisible = false;
    }

    async void Error_Que_Clicked(object sender, EventArgs e)
    {
        await App.MPage.Detail.Navigation.PushAsync(new RollCallError());
    }

    private bool methodcall = false;
    async void Allocations(object sender, EventArgs e)
    {
        if (methodcall == true)
        {
            await App.MPage.Detail.Navigation.PushAsync(new sitebreakspages.SBreaksPage());
        }
        else
        {
            methodcall = true;
            ThreadPool.QueueUserWorkItem(o => { if (utl.Settings.ConCheck<bool>(utl.Settings.ECURL)) { APIDATA.HoliRest.OperativeBreakDays(); } methodcall = false; });
        }
    }

    async void HSAudit(object sender, EventArgs e)
    {
        utl.Globals.hscode = "@";
        await App.MPage.Detail.Navigation.PushAsync(new hspages.HSCareerPage());
    }

    async void Cancel_Request(object sender, EventArgs e)
    {
        clock.IsVisible = false;
        clock_back.IsVisible = false;
    }
    async void Clock_Action_Clicked(object sender, EventArgs e)
    {
        clock_back.IsVisible = true;
        request_clock.IsVisible = false;
        clock_f.IsVisible = true;

        var res = await utl.DataManager.HSInductionCheck(request_clock_photo.Source.ToString(), request_badge);


        if (res.Induction == 0)
        {
            if (utl.Globals.contents.ContainsKey(utl.Settings.ShowHSQ) && utl.Settings.ShowHSQ == true)
            {

                try
                {

                    Uri uri = new Uri(utl.Settings.HSQ + utl.Globals.ecid);


                    #if ANDROID
                                Platform.CurrentActivity.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())));

                    #else
                                await Launcher.OpenAsync(uri);
                    #endif


                }
                catch (Exception)
                {
                    await DisplayAlert("Browser Error", "Unable to open Browser", "OK");
                }
                clock_f.IsVisible = false;
                clock_back.IsVisible = false;
            }
            else
            {
                clock_f.IsVisible = false;
                clock_back.IsVisible = false;
            }

        }
        else
        {
            ThreadPool.QueueUserWorkItem(o => { utl.rollCalls.DisplayName(utl.Globals.hscode, request_badge); });
        }




    }

    async void Clock_Clicked(object sender, EventArgs e)
    {
        if (utl.Settings.IsValidURL <bool >())
        {

            if (utl.Globals.clockingtask < 0 ) { return; }
            else
            {
                switch (utl.Globals.clockingtask)
                {
                    case 0:

                        utl.Globals.offline = false;

                        utl.Globals.isBusy = true;
                        clock_back.IsVisible = true;
                        loading.IsVisible = true;
                        loading_back.IsVisible = true;
                        await Task.Delay(10);
                        ThreadPool.QueueUserWorkItem(o => { utl.rollCalls.RollClocks(); utl.Globals.isBusy = false; });

                        break;
                    case 1:

                        clock_photo.Source = utl.Settings.DisplayLogo;
                        clock_name.Text = "Contoso Care Health and Safety";
                        clock_job.Text = "Browser required inside the Company, Redirect to Browser"; ;
                        clock_sub.Text = "";
                        clock_action.Text = "Redirect to Browser";
                        clock_back.IsVisible = true;
                        clock.IsVisible = true;
                        break;
                    case 2:

                        clock_photo.Source = utl.Settings.DisplayLogo;
                        clock_name.Text = "Contoso Care Instructions";
                        clock_job.Text = "Your Browser is required, Redirect to Browser"; ;
                        clock_sub.Text = "";
                        clock_action.Text = "Redirect to Browser";
                        clock_back.IsVisible = true;
                        clock_f.IsVisible = true;
                        clock.IsVisible = true;
                        break;

                    case 3:



                        if (utl.Settings.ShowCQNav<bool>() && utl.Globals.ecid != "" && utl.Globals.hscode != "")
                        {
                            clock_photo.Source = utl.Settings.DisplayLogo;
                            clock_name.Text = "Contoso Care Instructions";
                            clock_job.Text = "Your Browser is required, Redirect to Browser";
                            clock_sub.Text = "";
                            clock_action.Text = "Redirect to Browser";
                            clock_back.IsVisible = true;
                            clock_f.IsVisible = true;
                            clock.IsVisible = true;
                            break;
                        }              

                        bool answer = await DisplayAlert("Health & Safety Check Required", "H&S CQ Redirect Disabled by Settings, Do you want to Continue?", "Yes", "Cancel");

                        
                        if (answer == true)     
                        {
                            clock_back.IsVisible = true;
                            loading.IsVisible = true;
                            loading_back.IsVisible = true;
                            await Task.Delay(30);
                            utl.Globals.offline = false;
                            utl.Globals.isBusy = true;
                            ThreadPool.QueueUserWorkItem(o => { utl.rollCalls.RollClocks(); utl.Globals.isBusy = false; });
                                                
                        }
                        else                 
                        {
                            return;
                        }


                        break;
                }

              
            }



        }
        else
        {
            loading.IsVisible = true;
            loading_back.IsVisible = true;
            await Task.Delay(1);
            ThreadPool.QueueUserWorkItem(o => { utl.rollCalls.ErrorSaveRollList();
                App.MPage.Dispatcher.DispatchAsync(() => { utl.AppPopup.StopPopup(); utl.AppPopup.AppDialog("Status", "Cached for Later!", "OK");
                    var source = new CancellationTokenSource();
                    Task.Run(() => { App.MPage.Dispatcher.DispatchAsync(() => { loading.IsVisible = false; loading_back.IsVisible = false; }); }, source.Token);

                });
            });

        }
    }

    async void Clocking_Button(object sender, EventArgs e)
    {
        var item = sender as Button;

        switch (item.Text)
        {
            case "CLOCK IN":

                if (silence == false)
                {
                    ThreadPool.QueueUserWorkItem(o => { utl.rollCalls.clockIn(); });
                }

                appnav.IsVisible = false;
                PagePopup.IsVisible = false;
                PopupBack.IsVisible = false;

                break;
            case "CLOCK OUT":
                if (silence == false)
                {
                    ThreadPool.QueueUserWorkItem(o => { utl.rollCalls.clockOut(); });
                }

                appnav.IsVisible = false;
                PagePopup.IsVisible = false;
                PopupBack.IsVisible = false;
                break;
            default:
                appnav.IsVisible = false;
                PagePopup.IsVisible = false;
                PopupBack.IsVisible = false;
                break;
        }
      
        clock_back.IsVisible = false;

    }

    async void screenback(object Sender, EventArgs e)
    {
        clock_back.IsVisible = false;
        clock_f.IsVisible = false;
        request_clock.IsVisible = false;
        clock_photo.IsVisible = false;

        request_clock_badge.Text = "";
        clock_photo.IsVisible = false;
        request_clock_person.Text = "";
        clock.IsVisible = false;



        await App.MPage.Current.Navigation.PopAsync();

    }


    public void OnSelectNumber(object sender, EventArgs e)
    {
        Button button = (Button)sender;
        string pressed = button.Text;

        switch (pressed)
        {
            case "X":
                if (request_clock_badge.Text.Length > 0)
                    request_clock_badge.Text = request_clock_badge.Text.Substring(0, request_clock_badge.Text.Length - 1);
                break;
            default:
                if (request_clock_badge.Text.Length < 5)
                {
                    request_clock_badge.Text += pressed;

                    if (request_clock_badge.Text.Length == 5)
                    {
                        clock_back.IsVisible = true;
                        request_clock.IsVisible = true;
                        request_clock_photo.Source = null;
                        request_clock_person.Text = null;
                        string badge = request_clock_badge.Text;
                        // Kept for the popup's action button, as the field is cleared below.
                        request_badge = badge;
                        ThreadPool.QueueUserWorkItem(o => { utl.rollCalls.HSBadge(badge); });

                        request_clock_badge.Text = "";

                    }
                }
                break;
        }
    }

    private Label ScreenTitle;
    private CollectionView listView;
    private Button clock_button;
    private StackLayout loading_back;
    private StackLayout loading;
    private StackLayout appnav;
    private Image user_photo2;
    private Label navname;
    private StackLayout rollcall;
    private StackLayout Opinfo;
    private StackLayout rate;
    private StackLayout enroll;
    private StackLayout work;
    private StackLayout clock;
    private Label SiteDisplay;
    private Label display_empref;
    private StackLayout clock_back;
    private StackLayout request_clock;
    private Image clock_photo;
    private Label clock_name;
    private Label clock_job;
    private Label clock_sub;
    private Button clock_action;
    private string request_badge = "";

    private void InitializeComponent()
    {
        var brand = Color.FromArgb("#0055A5");
        var grey = Color.FromArgb("#666666");
        var shade = Color.FromArgb("#11000000");
        var overlay = Color.FromArgb("#80000000");
        var panel = Color.FromArgb("#E1E1E1");
        double small = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        double medium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

        Title = "RollCallScreen";

        TapGestureRecognizer Tap(EventHandler<TappedEventArgs> handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            return tap;
        }

        // Top bar
        var menuButton = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Children =
            {
                new Label { Text = "\uF0C9", TextColor = Colors.White, FontSize = 24, FontFamily = "FontAwesomeSolid", VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 0, 0, 0) },
                new Image { Source = "ecicon.png", Aspect = Aspect.AspectFit, HeightRequest = 30, Margin = new Thickness(7, 0, 0, 0) }
            }
        };
        menuButton.GestureRecognizers.Add(Tap(More));

        ScreenTitle = new Label { Margin = new Thickness(11, -5, 0, 5), Text = "Daliy Allocation", FontSize = 14, FontAttributes = FontAttributes.Bold, TextColor = Colors.White };

        var header = new StackLayout
        {
            BackgroundColor = brand,
            Padding = DeviceInfo.Platform == DevicePlatform.Android ? new Thickness(0, 5, 0, 0) : new Thickness(0),
            Children =
            {
                new StackLayout
                {
                    Padding = new Thickness(5, 0, 0, 5),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        menuButton,
                        new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Start,
                            Children =
                            {
                                new Image { Source = "err.png", Aspect = Aspect.AspectFit, HeightRequest = 20, Margin = new Thickness(10, 5, 0, 5), HorizontalOptions = LayoutOptions.Start },
                                ScreenTitle
                            }
                        }
                    }
                }
            }
        };

        // Roll call list
        var listHeader = new StackLayout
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
                        new Label { Text = "Name", TextColor = Colors.Black, FontAttributes = FontAttributes.Bold, FontSize = 13, HorizontalOptions = LayoutOptions.StartAndExpand },
                        new Label { Text = "Job", FontSize = small, TextColor = Colors.Black, FontAttributes = FontAttributes.Bold, WidthRequest = 130 },
                        new Label { Text = "Clock", FontSize = small, TextColor = Colors.Black, FontAttributes = FontAttributes.Bold, WidthRequest = 49, HorizontalOptions = LayoutOptions.End }
                    }
                }
            }
        };

        listView = new CollectionView
        {
            Header = listHeader,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 1 },
            ItemTemplate = new DataTemplate(LoadDataTemplate)
        };

        // Bottom bar
        clock_button = new Button
        {
            BackgroundColor = Color.FromArgb("#0097EB"),
            Margin = new Thickness(5, 0, 5, 5),
            CornerRadius = 7,
            Text = "Clock In/Out",
            TextColor = Colors.White,
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 350
        };
        clock_button.SetBinding(VisualElement.IsVisibleProperty, "ClockE");
        clock_button.Clicked += Clock_Clicked;

        var clockRow = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.Center,
            Children = { clock_button }
        };
        clockRow.SetBinding(VisualElement.IsVisibleProperty, "ClockE");

        StackLayout BarItem(string icon, string text, EventHandler<TappedEventArgs> handler, Thickness margin)
        {
            var item = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = shade,
                Margin = margin,
                Padding = new Thickness(0, 5, 0, 5),
                Children =
                {
                    new Label { Text = icon, TextColor = grey, FontSize = 24, FontFamily = "FontAwesomeSolid", HorizontalOptions = LayoutOptions.Center },
                    new Label { Text = text, TextColor = grey, FontSize = 16, HorizontalOptions = LayoutOptions.Center }
                }
            };
            item.GestureRecognizers.Add(Tap(handler));
            return item;
        }

        var footer = new StackLayout
        {
            VerticalOptions = LayoutOptions.EndAndExpand,
            BackgroundColor = Colors.White,
            Children =
            {
                clockRow,
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(6, 0, 0, 2),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Colors.White,
                    Children =
                    {
                        BarItem("〈", "Back", screenback, new Thickness(0, 0, -3, 0)),
                        BarItem("\uF015", "Home", Dashboard, new Thickness(0)),
                        BarItem("\uF0C9", "More", More, new Thickness(-2, 0, 0, 0))
                    }
                }
            }
        };

        var main = new StackLayout
        {
            BackgroundColor = Colors.White,
            Children =
            {
                header,
                new StackLayout { Padding = new Thickness(10), Children = { listView } },
                footer
            }
        };
        AbsoluteLayout.SetLayoutBounds(main, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(main, AbsoluteLayoutFlags.All);

        // Loading overlay
        loading_back = new StackLayout { IsVisible = false, BackgroundColor = overlay };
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
                                Content = new ActivityIndicator { IsRunning = true, IsEnabled = true, Color = brand, BackgroundColor = Colors.Transparent, HeightRequest = 35, WidthRequest = 35 }
                            },
                            new Label { Text = "Loading Please wait ...", TextColor = brand }
                        }
                    }
                }
            }
        };
        AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(loading, new Rect(0.5, 0.5, 1, 1));

        // Side navigation
        user_photo2 = new Image { Source = "no_picture.png", Aspect = Aspect.AspectFill, Margin = new Thickness(0), HeightRequest = 45, WidthRequest = 45 };
        navname = new Label { Text = "test", VerticalOptions = LayoutOptions.Center, FontSize = 19, TextColor = Colors.White };

        var navHeader = new StackLayout
        {
            Background = new SolidColorBrush(brand),
            Padding = new Thickness(0, 0, 0, 20),
            HorizontalOptions = LayoutOptions.Fill,
            Children =
            {
                new StackLayout
                {
                    Padding = new Thickness(7, 20, 0, 5),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Image { Source = "ecicon.png", Aspect = Aspect.AspectFit, HeightRequest = 25, Margin = new Thickness(3, 0, 9, 0) },
                        new Image { Source = "err.png", Aspect = Aspect.AspectFit, HeightRequest = 29 }
                    }
                },
                new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label { Text = "〈", FontFamily = "FontAwesomeSolid", TextColor = Colors.White, FontSize = 23, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Padding = new Thickness(0, 0, 9, 0) },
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
                            Content = user_photo2
                        },
                        navname
                    }
                }
            }
        };
        navHeader.GestureRecognizers.Add(Tap(More));

        var homeItem = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            BackgroundColor = Colors.White,
            Padding = new Thickness(4, 5, 0, 5),
            Children =
            {
                new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = brand,
                    CornerRadius = 5,
                    BorderColor = Colors.Transparent,
                    HeightRequest = 40,
                    WidthRequest = 40,
                    IsClippedToBounds = true,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.Center,
                    Content = new Label { Text = "\uF015", FontFamily = "FontAwesomeSolid", TextColor = Colors.White, FontSize = 23, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center }
                },
                new Label { Text = "  Home", VerticalOptions = LayoutOptions.Center, FontSize = 22, TextColor = brand, FontAttributes = FontAttributes.Bold }
            }
        };
        homeItem.GestureRecognizers.Add(Tap(Dashboard));

        StackLayout NavItem(string image, string text, string visibility, EventHandler<TappedEventArgs> handler)
        {
            var item = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Colors.White,
                Padding = new Thickness(4, 5, 0, 5),
                Children =
                {
                    new Image { Source = image, WidthRequest = 40, HeightRequest = 40 },
                    new Label { Text = text, VerticalOptions = LayoutOptions.Center, FontSize = 22, TextColor = brand, FontAttributes = FontAttributes.Bold }
                }
            };
            item.SetBinding(VisualElement.IsVisibleProperty, visibility);
            item.GestureRecognizers.Add(Tap(handler));
            return item;
        }

        rollcall = NavItem("roll.png", "  Rollcall", "Rollcall", RollCall);
        Opinfo = NavItem("info.png", "  Operative Info", "Opinfo", OpertiveInfo);
        rate = NavItem("rate.png", "  Rate", "Rate", RateButton);
        enroll = NavItem("nfc.png", "  Enroll Operative", "Enroll", InrRoll_Clicked);
        work = NavItem("work.png", "  Work Ready", "Project", ProjectInfo);

        appnav = new StackLayout
        {
            IsVisible = false,
            Opacity = 0,
            BackgroundColor = Colors.White,
            Children =
            {
                navHeader,
                new StackLayout
                {
                    BackgroundColor = Colors.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        homeItem,
                        rollcall,
                        Opinfo,
                        rate,
                        enroll,
                        work,
                        NavItem("que.png", "  Error Que", "Errorque", Error_Que_Clicked),
                        NavItem("alloc.png", "  Daily Allocation", "DA", Allocations),
                        NavItem("hs.png", "  H&S Audit", "HSAudit", HSAudit)
                    }
                }
            }
        };
        AbsoluteLayout.SetLayoutBounds(appnav, new Rect(0, 0.5, 0.7, 1));
        AbsoluteLayout.SetLayoutFlags(appnav, AbsoluteLayoutFlags.SizeProportional);

        // Badge keypad popup
        SiteDisplay = new Label
        {
            Text = "Select a Site",
            TextColor = Colors.Black,
            FontSize = 16,
            FontAttributes = FontAttributes.None,
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Start
        };

        display_empref = new Label
        {
            Text = "",
            TextColor = Colors.Black,
            FontSize = 16,
            FontAttributes = FontAttributes.Bold,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Start
        };

        var keypad = new Grid
        {
            Padding = new Thickness(5, 0),
            RowSpacing = 5,
            ColumnSpacing = 5,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            BackgroundColor = Colors.White,
            RowDefinitions =
            {
                new RowDefinition { Height = 60 },
                new RowDefinition { Height = 60 },
                new RowDefinition { Height = 60 },
                new RowDefinition { Height = 60 }
            },
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = 60 },
                new ColumnDefinition { Width = 60 },
                new ColumnDefinition { Width = 60 }
            }
        };

        void AddKey(string text, int row, int column, Color accent, Color textColor)
        {
            var key = new Button { Text = text, BorderColor = accent, BorderWidth = 3, BackgroundColor = Colors.White, TextColor = textColor, FontSize = 30, CornerRadius = 30 };
            key.Clicked += OnSelectNumber;
            keypad.Add(key, column, row);
        }

        for (int number = 1; number <= 9; number++)
        {
            AddKey(number.ToString(), (number - 1) / 3, (number - 1) % 3, brand, Colors.Black);
        }
        AddKey("0", 3, 1, brand, Colors.Black);
        AddKey("X", 3, 2, Colors.Red, Colors.Red);

        var clockIn = new Button { BackgroundColor = Colors.Green, Margin = new Thickness(5, 0, 2, 0), CornerRadius = 10, Text = "CLOCK IN", TextColor = Colors.White, HorizontalOptions = LayoutOptions.FillAndExpand };
        clockIn.Clicked += Clocking_Button;
        var clockOut = new Button { BackgroundColor = Colors.Red, Margin = new Thickness(2, 0, 5, 0), CornerRadius = 10, Text = "CLOCK OUT", TextColor = Colors.White, HorizontalOptions = LayoutOptions.FillAndExpand };
        clockOut.Clicked += Clocking_Button;
        var cancel = new Button { BackgroundColor = Colors.Gray, Margin = new Thickness(10, 0, 10, 0), CornerRadius = 10, Text = "CANCEL", TextColor = Colors.White, HorizontalOptions = LayoutOptions.FillAndExpand };
        cancel.Clicked += Clocking_Button;

        clock = new StackLayout
        {
            IsVisible = false,
            Padding = new Thickness(5),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Children =
            {
                new Frame
                {
                    HasShadow = false,
                    BackgroundColor = Colors.White,
                    CornerRadius = 20,
                    Content = new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                                Padding = new Thickness(0),
                                Children =
                                {
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Children =
                                        {
                                            new Label { Text = "\uF041", FontSize = medium, FontFamily = "FontAwesomeSolid", HorizontalOptions = LayoutOptions.Center, TextColor = brand },
                                            new Label { Text = "Site", FontSize = medium, TextColor = brand }
                                        }
                                    },
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Children =
                                        {
                                            new Frame
                                            {
                                                HasShadow = false,
                                                CornerRadius = 15,
                                                Padding = new Thickness(2),
                                                BackgroundColor = brand,
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                Content = new Frame
                                                {
                                                    HasShadow = false,
                                                    CornerRadius = 10,
                                                    BackgroundColor = Colors.White,
                                                    Padding = new Thickness(12),
                                                    HeightRequest = 47,
                                                    Content = new StackLayout
                                                    {
                                                        Orientation = StackOrientation.Horizontal,
                                                        Children = { SiteDisplay }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label { Text = "\uF007", FontSize = medium, FontFamily = "FontAwesomeSolid", HorizontalOptions = LayoutOptions.Center, TextColor = brand },
                                    new Label { Text = "Badge Number", FontSize = medium, TextColor = brand }
                                }
                            },
                            new Frame
                            {
                                HasShadow = false,
                                CornerRadius = 15,
                                Padding = new Thickness(2),
                                BackgroundColor = brand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Content = new Frame
                                {
                                    HasShadow = false,
                                    CornerRadius = 10,
                                    BackgroundColor = Colors.White,
                                    Padding = new Thickness(12),
                                    HeightRequest = 50,
                                    Content = display_empref
                                }
                            },
                            new BoxView { HeightRequest = 15, BackgroundColor = Colors.White },
                            keypad,
                            new BoxView { HeightRequest = 30, BackgroundColor = Colors.White },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(5),
                                Children = { clockIn, clockOut }
                            },
                            cancel
                        }
                    }
                }
            }
        };
        AbsoluteLayout.SetLayoutFlags(clock, AbsoluteLayoutFlags.SizeProportional);
        AbsoluteLayout.SetLayoutBounds(clock, new Rect(0.5, 0.5, 1, 1));

        clock_back = new StackLayout { IsVisible = false, BackgroundColor = overlay };
        AbsoluteLayout.SetLayoutBounds(clock_back, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(clock_back, AbsoluteLayoutFlags.All);

        // Operative confirmation popup
        clock_photo = new Image { Source = "no_picture.png", WidthRequest = 120 };
        clock_name = new Label { Text = "name", TextColor = Colors.Black, FontSize = 16 };
        clock_job = new Label { Text = "job", TextColor = Colors.Black, FontSize = 16 };
        clock_sub = new Label { Text = "sub", TextColor = Colors.Black, FontSize = 16 };

        clock_action = new Button
        {
            Text = "Clock In",
            Margin = new Thickness(0, 0, 1, 0),
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#008000"),
            CornerRadius = 8,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        clock_action.Clicked += Clock_Action_Clicked;

        var close = new Button
        {
            Text = "Close",
            TextColor = Colors.White,
            Margin = new Thickness(1, 0, 0, 0),
            BackgroundColor = Color.FromArgb("#8E8E8E"),
            CornerRadius = 8,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        close.Clicked += Cancel_Request;

        request_clock = new StackLayout
        {
            IsVisible = false,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Frame
                {
                    HasShadow = false,
                    BackgroundColor = panel,
                    WidthRequest = 280,
                    CornerRadius = 10,
                    BorderColor = Colors.Transparent,
                    Content = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    clock_photo,
                                    new StackLayout
                                    {
                                        Padding = new Thickness(5, 0, 0, 0),
                                        Children = { clock_name, clock_job, clock_sub }
                                    }
                                }
                            },
                            new BoxView { HeightRequest = 8, BackgroundColor = panel },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = { clock_action, close }
                            }
                        }
                    }
                }
            }
        };
        AbsoluteLayout.SetLayoutFlags(request_clock, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(request_clock, new Rect(0.5, 0.5, 1, 1));

        Content = new AbsoluteLayout
        {
            Children = { main, loading_back, loading, appnav, clock, clock_back, request_clock }
        };
    }
}
