/*
 * Android launcher activity that registers itself with the NFC plugin. It also passes resume and
 * new-intent events on, so the plugin can receive tags delivered as intents. Before base setup, it
 * stores the screen density and the density-independent screen size in App's statics.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Microsoft.Maui.Controls;
using SiteManager;

namespace SiteManager;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity {
    protected override void OnCreate(Bundle? savedInstanceState) {
        Plugin.NFC.CrossNFC.Init(this);
        App.ScreenDensity = Resources.DisplayMetrics.Density;
        // Pixels are divided by density and then truncated. For example, 1080 pixels at density
        // 2.625 gives 411.43, which is stored as 411.
        App.ScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / App.ScreenDensity);
        App.ScreenWidth = (int)(Resources.DisplayMetrics.WidthPixels / App.ScreenDensity);
        base.OnCreate(savedInstanceState);
    }

    protected override void OnResume() {
        base.OnResume();
        Plugin.NFC.CrossNFC.OnResume();
    }

    protected override void OnNewIntent(Android.Content.Intent? intent) {
        base.OnNewIntent(intent);
        Plugin.NFC.CrossNFC.OnNewIntent(intent);
    }
}
