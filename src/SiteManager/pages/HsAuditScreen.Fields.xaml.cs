/*
 * Holds the state fields of the audit page's partial class: picture status slots, pass/fail flags,
 * signatures, timing values and listing-pairing data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json;
using SQLite;

using Microsoft.Azure.CognitiveServices.Vision.Face;
using Secrets = SiteManager.pages.MainPage.Secrets;

using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;

namespace SiteManager.pages;
// <summary>
// The hs audit screen.
// </summary>
[XamlFilePath("pages/HsAuditScreen.xaml")]
public partial class HsAuditScreen : ContentPage
{
    #region Picture Status + SAS results
    /// <summary>
    /// Sizes PictureStatus, giving three slots at indexes 0 to 2, each null until set.
    /// </summary>
    private const int TOTAL_PICTURES = 3;
    private string[] PictureStatus = new string[TOTAL_PICTURES];
    private bool Game7Failed = false;
    private List<char> EmployeeList;
    private bool AlignmentAnalysisResult;
    private FacesChecklist facesCheck;
    private Signature FirstSignature;
    private Signature SecondSignature;
    private bool ImagesInitialized = false;
    /// <summary>
    /// Static, so this flag and FinishPressed are shared by every instance of the page.
    /// </summary>
    private static bool AuditHasBegun;
    private static bool FinishPressed = false;
    private bool HasMovedForward;
    private bool Gas7Failed = false;
    private EmulatorSAS EmuOne, EmuTwo;
    private LoadingWindow loading;
    private bool PageLoaded = false;
    private DateTime BeginningTime;
    private DateTime EndingTime;
    private string DurationNotificationString;

    private StereoResult StereoResult;
    #endregion

    /// <summary>
    /// Static and not const, so this value of 3 can be changed and is shared across instances.
    /// </summary>
    private static int FilesCount = 3;

    #region NTA For List Pairing
    private List<int> SavedPictureNumbers = new();
    private Listing CurrentListing;
    private bool ContinueWithoutSample = false;
    /// <summary>
    /// A null value means no task has been stored yet.
    /// </summary>
    private Task GenerateMessageBarTask = null;
    #endregion

    private sealed class CaptureContext
    {
        public CaptureContext()
        {
        }
    }
}
