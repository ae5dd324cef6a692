/*
 * Runs a login form that fills in the user name on appearing and logs in on a background task.
 * That task calls the API manager's LoginUser, then LoginUserInfo when the result is valid and no
 * update is flagged. It then returns to the main thread to hide the loading overlay and either
 * show an update alert, switch to the main screen, or show the error panel. Typing handlers move
 * focus and submit automatically once count is non-zero.
 */
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using Plainer.Maui.Controls;
using SiteManager.utl.Api;

namespace SiteManager.pages;

public partial class LoginScreen : ContentPage
{
    /// <summary>
    /// Reset to 0 on each appearance and set to 1 by the first password change or completion, so
    /// auto-focus and auto-submit stay off until then.
    /// </summary>
    int count;
    public LoginScreen()
    {
        InitializeComponent();

    }
	protected override void OnAppearing()
	{
		base.OnAppearing();
		count = 0;

        GetLastUser();

    }
    
    private void GetLastUser()
    {
        username.Text = App.CurrentUser.user;

        // The saved token is not decoded back into the password; the user types it again.

    }
    private void OnLoginButtonClicked(object sender, EventArgs e)
    {
        // Null or empty input in either field makes the click do nothing.
        if (username.Text != null && pwd.Text != null && username.Text != "" && pwd.Text != "")
        {

            try
            {
                // A visible loading indicator marks a login in progress, so further clicks start
                // no second request.
                if (!loading.IsVisible)
                {
                    loading_back.IsVisible = true;
                    loading.IsVisible = true;

                    Task.Run(async() =>
                    {
                        await Task.Delay(10).ConfigureAwait(false);
                        await App.apiManager.LoginUser(username.Text, pwd.Text);

                        if (App.CurrentUser.isValid && !App.CurrentUser.update)
                        {
                            App.apiManager.LoginUserInfo().Wait();
                        }

                        // Controls are only touched on the main thread.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            loading_back.IsVisible = false;
                            loading.IsVisible = false;

                            // Clearing the password raises pwdChanged with length 0, which does
                            // not resubmit.
                            pwd.Text = "";

                            if (App.CurrentUser.update)
                            {
                                DisplayAlert("Update", "There is an update for this app. Please Download", "OK");
                            }
                            else
                            {
                                if (App.CurrentUser.isValid)
                                {
                                    App.Instance.ChangeScreen(App.SCREEN.MainScreen);
                                }
                                else
                                {
                                    loading_back.IsVisible = false;
                                    error.IsVisible = true;
                                }
                            }

                        });

                    });
                }
                

            }
            catch (Exception ex)
            {
                ex.Data.Clear();

            }


        }

    }

    /// <summary>
    /// Dismisses the error panel together with its backdrop.
    /// </summary>
    private void Button_Clicked(object sender, EventArgs e)
    {
        loading_back.IsVisible = false;
        error.IsVisible = false;
    }

    private void usernameChanged(object sender, TextChangedEventArgs e)
    {
        // Example: the fifth typed user-name character moves focus to the password box.
        if (username.Text.Length == 5 && count != 0)
        {
            pwd.Focus();
           
        }
    }

    private void pwdChanged(object sender, EventArgs e)
    {
        if (pwd.Text.Length == 4 && count != 0)
        {
            pwd.IsEnabled = false;
            pwd.IsEnabled = true;
            OnLoginButtonClicked(sender, e);
        }

        // Set after the check, so the first password event after appearing never submits.
        count = 1;
    }

    private void username_Completed(object sender, EventArgs e)
    {
        
            pwd.Focus();
       
    }

    private void pwd_Completed(object sender, EventArgs e)
    {
        if (pwd.Text.Length == 4 && count != 0)
        {
            pwd.IsEnabled = false;
            pwd.IsEnabled = true;
            OnLoginButtonClicked(sender, e);
        }
            

        count = 1;
    }
    private void pwd_focused(object sender, FocusEventArgs e)
    {
        
    }

    private void username_focused(object sender, FocusEventArgs e)
    {

    }
}
