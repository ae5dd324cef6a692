/*
 * Holds the app's shared state in static members and switches between pages. The constructor sets
 * Instance, creates the database, API and face services, loads the saved user, user info, sites,
 * access levels and audits from the database, then creates empty request objects, pools and lists.
 * After that it builds the region modes and home icons, creates one page object for each
 * registered screen, and picks the first page from the stored login date. Pages live in screenList
 * and are reused: GetScreen and ChangeScreen swap MainPage and record currentScreen and
 * lastScreen. Navagation runs the API load that matches the target screen before switching pages
 * on the main thread, and NavBack maps each screen to a fixed parent.
 */
namespace SiteManager {
    using Font = Microsoft.Maui.Graphics.Font;
    using Microsoft.Maui.Graphics;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Xaml;
    using SiteManager.utl;
    using SiteManager.utl.Api;
    using SiteManager.utl.DB;
    using SiteManager.utl.items;
    using SiteManager.utl.requests;
    using System.Collections.ObjectModel;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application {
        /// <summary>
        /// Assigned early in the constructor, because CheckLogin already reaches GetScreen through
        /// Instance.
        /// </summary>
        public static App Instance { private set; get; } // App singleton.
        public static List<Modes> CurrentModes { private set; get; } // Regions and their face recognition groups.
        public static List<CompleteAudit> completeAudits { set; get; }
        public static User CurrentUser { set; get; } // The User logon info.
        public static UserInfo CurrentUserInfo { set; get; }  // used to display user Bio
        public static List<Sites> CurrentSites { set; get; }  // used to get a list of sites.
        public static SiteRequest CurrentRequest { set; get; }  // Request object for get Sites.
        public static ErrorSiteRequest errorSiteRequest { set; get; }
        public static ClockRequest clockRequest { set; get; }
        public static SkipRequest skipRequest { set; get; }
        public static RatingsRequest ActiveRatingsRequest { set; get; }
        public static EnrollRequest enrollRequest { set; get; }
        public static ErrorQueRequest errorRequest { set; get; }
        public static DeleteQueRequest DeleteRequest { set; get; }
        public static ApiManager apiManager { private set; get; }
        public static DatabaseManager DBManager { private set; get; }
        public static FaceAPI faceAPI { private set; get; }
        /// <summary>
        /// Passed to apiManager.SiteStatusScreen whenever Navagation targets SiteStatusScreen, so
        /// it must be set before that call.
        /// </summary>
        public static string SiteStatusFlag { get; set; } = ""; // has to be static as casn be changed in platform specific classes
        public static string SiteRef { get; set; } = "";// has to be static as casn be changed in platform specific classes
        /// <summary>
        /// Filled once by InitScreens. Each screen maps to a single page object that is reused on
        /// every visit, so a page keeps its state between visits.
        /// </summary>
        public Dictionary<SCREEN, ContentPage> screenList;
        /// <summary>
        /// RateInfoScreen has no entry in screenList, so asking GetScreen for it throws
        /// KeyNotFoundException. Every other value is registered.
        /// </summary>
        public enum SCREEN { Login, MainScreen, UserInfoScreen, SiteStatusScreen, RollCallScreen, OperativeInfoScreen, RatingEntryScreen,
             ProjectsInfoScreen, RateInfoScreen, EnRolOpScreen, ErrorQueScreen, AllocationScreen, HSAduitScreen};
        /// <summary>
        /// In this file only GetScreen updates currentScreen and lastScreen, and it does so on
        /// every page switch.
        /// </summary>
        public static SCREEN currentScreen = SCREEN.Login;
        public static SCREEN lastScreen = SCREEN.Login;
        public static Dictionary<string, Icon> homeIcons;
        /// <summary>
        /// When this is true after Navagation's load step, Navagation still returns, but the page
        /// is not changed.
        /// </summary>
        public static bool hasErrors;
        public static bool hasSkips;
        public static bool hasFilter;
        /// <summary>
        /// Set by CheckLogin to the local date as yyyy-MM-dd. It is compared as a string with the
        /// date stored on the user.
        /// </summary>
        public string TodayDate { private set; get; }
        /// <summary>
        /// Screen height, width and density are filled by MainActivity, with height and width in
        /// density-independent units.
        /// </summary>
        public static int ScreenHeight { set; get; }
        public static int ScreenWidth { set; get; }
        public static double ScreenDensity { set; get; }
        public static ObjectPool<SiteRollcallUsers> RollcallPool; // Pool of rollcall users.
        public static List<SiteRollcallUsers> ActiveRollcall; // active rollcall users
        public static ObjectPool<OperativeInfo> OperativeInfoPool; // Pool of operative Info users.
        public static ObservableCollection<OperativeInfo> ActiveOperativeInfo; // active Info users
        public static ObservableCollection<OperativeInfo> ListOfOperativeInfo; // list Info users
        public static ObservableCollection<OperativeInfo> ListNoPicsOperativeInfo; // list Info users
        public static List<OperativeInfo> ListDAOps; // list Info users
        public static ObjectPool<Allocations> AllocationsPool; // Pool of allocations.
        public static List<Allocations> ActiveAllocations; // active allocations.
        public static ObjectPool<Jobs> JobsPool; // Pool of jobs.
        public static List<Jobs> ActiveJobs; // active jobs.
        public static ObjectPool<RatingsSubs> SubPool; // Pool of subs.
        public static List<RatingsSubs> ActiveSubs; // active subs.
        public static ObjectPool<RatingActions> ActionsPool; // Pool of actions.
        public static List<RatingActions> ActiveActions; // active actions.
        public static ObjectPool<Locations> LocationPool; // Pool of locations.
        public static List<Locations> ActiveLocations; // active locations.
        public static List<Locations> Loc1; // active locations.
        public static List<Locations> Loc2; // active locations. 
        public static List<Locations> DisplayLocations; // active locations.
        public static ObjectPool<SiteRegion> ActiveRegionPool; // site region pool.
        public static List<SiteRegion> ActiveRegionsSites; // Active sites by region set prior to call so the results are ready.
        public static ObjectPool<ErrorSitesInfo> errorSitesPool; // error sites pool.
        public static List<ErrorSitesInfo> errorsSites; // sites with errors.
        public static ObjectPool<PMPSites> PMPSitesPool; // PMP sites pool.
        public static List<PMPSites> ActivePMPSites; // active PMP sites.
        public static OperativeClock ActiveOperativeClock; // Used to clock in and out operatives.
        public static CurrentLocation CurrentLocation; // used to get location.
        public static UserPhoto ActiveOpertive; // active Operative used in the User Info Screen.
        public static AllocationOperative ActiveAllocationOp; //  Active operative used in Daily Allocations screen.
        public static OperativeToRate ActiveToRate; // Active operative to rate.
        public static ErrorOperative ActiveErrorOperative; // Active operative with an error.
        public static PMPSites activePMPInfo; // active PMP site info.
        public static Audit HSAudit; // H&S Audit response object
        public static ObjectPool<Category> HSCategoriesPool { set; get; }  // Pool of categories
        public static List<Category> HSCategories { set; get; } // list of categories
        public static ObjectPool<AuditImage> ImagePool { set; get; } // image pool for photos
        public static ObjectPool<auditItems> OldAuditItemsPool { set; get; }
        public static List<auditItems> OldAuditItems { set; get; }
        /// <summary>
        /// Order matters here. Services come first because the loads use DBManager. Pools and lists
        /// come before the pages are created. CheckLogin runs last because GetScreen needs
        /// screenList.
        /// </summary>
        public App() {
            InitializeComponent();
            // Must come before CheckLogin, which calls Instance.GetScreen.
            Instance = this;
            DBManager = new();
            apiManager = new ApiManager();
            faceAPI = new();
            // If this yields null, reading CurrentUser.date in CheckLogin throws, and the catch
            // block sends the user to Login.
            CurrentUser = DBManager.GetUser();
            CurrentUserInfo = DBManager.GetUserInfo();
            CurrentSites = DBManager.GetSites();
            DBManager.GetAccessLevels();
            completeAudits = DBManager.Get_Audits();
            // The request objects are created empty here and kept for the app's lifetime.
            CurrentRequest = new();
            errorSiteRequest = new();
            clockRequest = new();
            skipRequest = new();
            ActiveRatingsRequest = new();
            enrollRequest = new();
            errorRequest = new();
            DeleteRequest = new();
            RollcallPool = new(200);
            ActiveRollcall = new();


            OperativeInfoPool = new(200);
            ActiveOperativeInfo = new();
            ListOfOperativeInfo = new();
            ListNoPicsOperativeInfo = new ();
            ListDAOps = new();
            AllocationsPool = new(10);
            ActiveAllocations = new();
            JobsPool = new(20);
            ActiveJobs = new();
            SubPool = new(20);
            ActiveSubs = new();
            ActionsPool = new( 60);
            ActiveActions = new();
            LocationPool = new(15);
            ActiveLocations = new();
            Loc1 = new();
            Loc2 = new();
            DisplayLocations = new();
            ActiveRegionPool = new(30);
            ActiveRegionsSites = new();
            errorSitesPool = new(10);
            errorsSites = new();
            PMPSitesPool = new(20);
            ActivePMPSites = new();
            HSCategoriesPool = new(80);
            HSCategories = new();
            ImagePool = new(9);
            OldAuditItemsPool = new(10);
            OldAuditItems = new();
            ActiveOperativeClock = new();
            CurrentLocation = new();
            ActiveOpertive = new();
            ActiveAllocationOp = new();
            ActiveToRate = new();
            ActiveErrorOperative = new();
            activePMPInfo = new();
            HSAudit = new();
            // SetModes and InitScreens run only after every static above is assigned. CheckLogin
            // then chooses the first page.
            SetModes();
            InitScreens();
            CheckLogin();
        }
        /// <summary>
        /// The mode values are 0, 1, 3 and 200, so a mode number is not its position in
        /// CurrentModes. Look regions up by mode.
        /// </summary>
        private void SetModes() {
            CurrentModes = new List<Modes>() {
                new Modes (){ mode = 0, PersonGroupID = "roi", PersonGroupName = "Ireland Region", recognitionModel = "recognition_03"},
                new Modes (){ mode = 1, PersonGroupID = "ukregion", PersonGroupName = "UK Region", recognitionModel = "recognition_03"},
                new Modes (){ mode = 3, PersonGroupID = "europe", PersonGroupName = "European Region ", recognitionModel = "recognition_03"},
                new Modes (){ mode = 200, PersonGroupID = "test_account", PersonGroupName = "Test Region ", recognitionModel = "recognition_03"}
            };
            // Keyed by a short id. Each icon's action holds a name as a string, fontsize 18
            // overrides the Icon default of 16, and the newline in a title splits it over two
            // lines.
            homeIcons = new(){ { "Rollcall",new Icon{image = "roll.png",title = "Rollcall",fontsize=18,action = "RollCall"}},
            { "Rate",new Icon{image = "rate.png",title = "Rate",fontsize=18,action = "RateButton"}},
            { "Enrol",new Icon{image = "nfc.png",title = "Enrol\nOperative",fontsize=18,action = "InrRoll_Clicked"}},
            { "Work",new Icon{image ="work.png", title="Work\nReady",fontsize=18,action = "ProjectInfo"}},
            { "Info",new Icon{image = "info.png",title = "Operative\nInfo",fontsize=18,action = "OpertiveInfo"}},
            { "Que",new Icon{image = "que.png",title= "Error\nQue",fontsize=18,action = "Error_Que_Clicked"}}, 
            { "Alloc",new Icon{image = "alloc.png",title= "Daily\nAllocation",fontsize=18,action = "Allocations"}},
            { "hs",new Icon{ image = "hs.png",title ="H&S\nAudit", fontsize = 18,action="HSAudit"}} };
            }
        private void InitScreens() {
            screenList = new Dictionary<SCREEN, ContentPage>() {
                {SCREEN.Login, new pages.LoginScreen()},
                {SCREEN.MainScreen, new pages.MainScreen()},
                {SCREEN.SiteStatusScreen, new pages.SiteStatusScreen()},
                {SCREEN.RollCallScreen,new pages.RollCallScreen()},
                {SCREEN.OperativeInfoScreen,new pages.OperativeInfoScreen()},
                {SCREEN.AllocationScreen,new pages.DailyAllocationScreen()},
                {SCREEN.UserInfoScreen,new pages.UserInfoScreen()},
                {SCREEN.RatingEntryScreen,new pages.RatingEntryScreen()},
                {SCREEN.EnRolOpScreen,new pages.EnrolOpScreen()},
                {SCREEN.ErrorQueScreen,new pages.ErrorQueScreen()},
                {SCREEN.ProjectsInfoScreen,new pages.ProjectInfoScreen()},
                {SCREEN.HSAduitScreen,new pages.HsAuditScreen()},
            };
        }
        /// <summary>
        /// lastScreen takes the old currentScreen before the update. For example, going from
        /// MainScreen to RollCallScreen leaves lastScreen as MainScreen and currentScreen as
        /// RollCallScreen.
        /// </summary>
        public ContentPage GetScreen(SCREEN _screen) {
            lastScreen = currentScreen;
            currentScreen = _screen;
            return screenList[_screen];
        }
        /// <summary>
        /// Replaces the root page outright rather than pushing onto a navigation stack. Going back
        /// is handled by NavBack's fixed map.
        /// </summary>
        public void ChangeScreen(SCREEN _screen) => MainPage = GetScreen(_screen);
        public void CheckLogin() {
            // A fixed yyyy-MM-dd format makes string equality a same-calendar-day test.
            TodayDate = DateTime.Now.ToString("yyyy-MM-dd");
            try {
                // A stored login counts only on the day it was recorded. A login from any earlier
                // day falls through to the Login screen.
                if (CurrentUser.date == TodayDate) {
                    CurrentUser.isValid = true;
                    MainPage = Instance.GetScreen(SCREEN.MainScreen);
                } else {
                    MainPage = GetScreen(SCREEN.Login);
                }
            } catch (Exception) {
                MainPage = GetScreen(SCREEN.Login);
            }
        }
        /// <summary>
        /// Loads data for the target screen, then switches to it. It can run on any thread and
        /// returns true in every case, including when hasErrors blocks the switch.
        /// </summary>
        public async Task<bool> Navagation(SCREEN _screen) {
            // ConfigureAwait(false) lets the rest of the method, including the API calls, continue
            // off the UI thread. This is why the page change below is marshalled back to the main
            // thread.
            await Task.Delay(10).ConfigureAwait(false); 
            switch (_screen) {
                case SCREEN.RollCallScreen:
                    await apiManager.GetSiteStatus(); 
                    break;
                case SCREEN.SiteStatusScreen:
                    await apiManager.SiteStatusScreen(SiteStatusFlag);
                    break;
                case SCREEN.EnRolOpScreen:
                    await apiManager.GetSitesRegions();
                    break;
                case SCREEN.HSAduitScreen:
                    await apiManager.LoginUserInfo();
                    break;
                default:
                    // Screens with no loader of their own just wait three seconds before
                    // switching.
                    await Task.Delay(3000);
                    break;
            }
            // The page changes only if hasErrors is false after the load. The inner check skips
            // the switch when the target is already showing, so lastScreen is not overwritten with
            // the same screen.
            if (!hasErrors) {
                // Back to main thread
                MainThread.BeginInvokeOnMainThread(() => {
                    // code to run on main thread
                    if (currentScreen != _screen) { ChangeScreen(_screen); }
                });
            }
            return true;
        }
            
        /// <summary>
        /// Chooses the parent from currentScreen, not from lastScreen. ProjectsInfo, RatingEntry,
        /// RollCall, OperativeInfo, Allocation and ErrorQue go to SiteStatusScreen. SiteStatus,
        /// UserInfo, EnRolOp and HSAudit go to MainScreen. Any other screen stays where it is.
        /// </summary>
        public void NavBack()
            {
            switch(currentScreen)
                {
                case SCREEN.ProjectsInfoScreen:
                    Instance.ChangeScreen(SCREEN.SiteStatusScreen);
                    break;
                case SCREEN.SiteStatusScreen:
                   Instance.ChangeScreen(SCREEN.MainScreen);
                    break;
                case SCREEN.RatingEntryScreen:
                    Instance.ChangeScreen(SCREEN.SiteStatusScreen);
                    break;
                case SCREEN.RollCallScreen:
                    Instance.ChangeScreen(SCREEN.SiteStatusScreen);
                    break;
                case SCREEN.UserInfoScreen:
                    Instance.ChangeScreen(SCREEN.MainScreen);
                    break;
                case SCREEN.OperativeInfoScreen:
                    Instance.ChangeScreen(SCREEN.SiteStatusScreen);
                    break;
                case SCREEN.EnRolOpScreen:
                    Instance.ChangeScreen(SCREEN.MainScreen);
                    break;
                case SCREEN.HSAduitScreen:
                    Instance.ChangeScreen(SCREEN.MainScreen);
                    break;
                case SCREEN.AllocationScreen:
                    Instance.ChangeScreen(SCREEN.SiteStatusScreen);
                    break;
                // RateInfoScreen has no page in screenList, so it is left unchanged.
                case SCREEN.RateInfoScreen:
                    break;
                case SCREEN.ErrorQueScreen:
                    Instance.ChangeScreen(SCREEN.SiteStatusScreen);
                    break;
                }

            }
        internal enum StarState { Empty, Half, Full };
    }
}
