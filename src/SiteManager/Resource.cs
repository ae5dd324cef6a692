using _Microsoft.Android.Resource.Designer;

namespace SiteManager;

[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
public class Resource : ResourceConstant {
}
