/*
 * Data holders: Icon describes a home-screen tile with a default font size of 16, and Modes pairs
 * a region number with a face-recognition person group and model.
 */
using CommunityToolkit.Maui.Core.Extensions;

namespace SiteManager {
    public class Icon {
        public string image { get; set; }
        public string action { get; set; }
        public string title { get; set; }
        public int fontsize { get; set; } = 16;
        public bool used { get; set; }
    }
    public class Modes {
        public int mode { get; set; }
        public string PersonGroupID { get; set; }
        public string PersonGroupName { get; set; }
        public string recognitionModel { get; set; }
    }
}
