/*
 * Builds the MAUI app with App as its root and adds the Community Toolkit. It registers the
 * bundled font files under alias names, which are the names markup uses to pick them, and adds the
 * InputKit and Plainer control handlers.
 */
using CommunityToolkit.Maui;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Hosting;
using InputKit.Handlers;
using Plainer.Maui;

namespace SiteManager;

public static class MauiProgram {
    public static MauiApp CreateMauiApp() {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                fonts.AddFont("Font Awesome 6 Brands-Regular-400.otf", "FontAwesomeBrands");
                fonts.AddFont("Font Awesome 6 Free-Solid-900.otf", "FontAwesomeSolid");
                fonts.AddFont("Font Awesome 6 Free-Regular-400.otf", "FontAwesomeRegular");
                fonts.AddFont("MaterialIcons-Regular.ttf", "MaterialDesignIcons");
            }).ConfigureMauiHandlers(handlers => {
                handlers.AddInputKitHandlers();
                handlers.AddPlainer();
                });

        return builder.Build();
    }
}
