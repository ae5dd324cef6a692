using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using SiteManager.db;
using SiteManager.db.dto;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace SiteManager.pages
{
    public partial class DailyAllocationScreen : ContentPage
    {
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so any UI update made from
        /// its handler has to be marshalled back to the main thread.
        /// </summary>
        private System.Timers.Timer searchTimer;
        /// <summary>
        /// The delay in milliseconds after the last keystroke before the search runs, so typing
        /// quickly triggers one filter pass instead of one per character.
        /// </summary>
        private const int DebounceMilliseconds = 150;

        // Collections that hold our manpower data
        private List<PersonnelDTO> allPersonnel = new();       // Core personnel from DB
        private List<PersonnelDTO> filteredPersonnel = new();  // After search filter
        /// <summary>
        /// Built from filteredPersonnel, one group per profession.
        /// </summary>
        private List<ProfessionGroupViewModel> groupedPersonnel = new(); // For the grouped CollectionView
        /// <summary>
        /// Held as a task rather than a string so callers can await the ID even if it has not
        /// finished loading.
        /// </summary>
        private Task<string> userIdTask; // This will hold the user ID once it's loaded
        private Repository repo = new Repository();
        // Define your color palette - centralized for easy updates
        private static class ColorPalette
        {
            // Primary colors
            public static readonly Color Primary = Colors.DodgerBlue;
            /// <summary>
            /// Each base colour is paired with a darker variant of the same hue.
            /// </summary>
            public static readonly Color PrimaryDark = Colors.RoyalBlue;

            // Secondary colors
            public static readonly Color Secondary = Colors.MediumPurple;
            public static readonly Color SecondaryDark = Colors.DarkViolet;

            // Success colors
            public static readonly Color Success = Colors.MediumSeaGreen;
            public static readonly Color SuccessDark = Colors.DarkGreen;

            // Warning colors
            public static readonly Color Warning = Colors.Gold;
            public static readonly Color WarningDark = Colors.GoldenRod;

            // Badge colors
            public static readonly Color BadgeBackground = Colors.Purple;
            public static readonly Color BadgeText = Colors.White;

            // Text colors
            public static readonly Color TextPrimary = Colors.White;
            public static readonly Color TextSecondary = Colors.LightGray;
            public static readonly Color TextDark = Color.FromArgb("#1F2937");

            // Background colors
            public static readonly Color Background = Colors.WhiteSmoke;
            public static readonly Color CardBackground = Colors.White;
        }

    }
}
