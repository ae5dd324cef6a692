/*
 * Android application entry point that hands MAUI start-up to MauiProgram.CreateMauiApp. The
 * Android runtime uses the handle constructor.
 */
using Android.App;
using Android.Runtime;

namespace SiteManager;

[Application]
public class MainApplication : Microsoft.Maui.MauiApplication {
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership) {
    }

    protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
