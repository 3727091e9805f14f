/*
 * Shows the HTML content for one menu entry, fetched from the server, in a web view. The
 * constructor lays out the page, stores the menu item, sets the title and starts the fetch without
 * waiting for it. The fetch builds its request from saved preferences and the shared card id in
 * GlobalVar, then either loads the first returned HTML or shows an alert. Tapping Home clears that
 * shared card id and rebuilds the app's root page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        /// <summary>
        /// Holds the entry passed to the constructor; its MenuName becomes the title and its
        /// MenuValue selects the content.
        /// </summary>
        MenuItemsList MenuItem;
        ApiService apiSerivce = new ApiService();

        /// <summary>
        /// The constructor returns before the content arrives, because DisplayMenuHTMLContent is
        /// async void and cannot be awaited.
        /// </summary>
        public WebViewPage(MenuItemsList menuItem)
        {
            InitializeComponent();
            SetPageUI();
            MenuItem = menuItem;
            LblNavigationTitle.Text = MenuItem.MenuName;
            DisplayMenuHTMLContent(MenuItem.MenuValue);
        }

        private void SetPageUI()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Only tablets wider than 720 get a centred fixed column. For example, a width of
                // 1024 leaves 304, split as 152 to each star column.
                if (GlobalVar.GlobalDevideScreenWidth > 720)
                {
                    StackLayoutNavigation.WidthRequest = 720;
                    gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                    gridColumn1.Width = new GridLength(720);
                    gridColumn2.Width = new GridLength(1, GridUnitType.Star);
                }
            }
        }

        /// <summary>
        /// Errors never reach the caller. Each failure path ends in an alert or in
        /// ValidationHelper.ShowErrorMsg.
        /// </summary>
        private async void DisplayMenuHTMLContent(string strMenuValue)
        {
            try
            {
                MemberCardAppMenuHTMLContentPara MenuHTMLContentPara = new MemberCardAppMenuHTMLContentPara();
                // A missing key is sent as an empty string rather than null.
                MenuHTMLContentPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                MenuHTMLContentPara.VCharTokenID = Preferences.Get("TokenID", "");
                MenuHTMLContentPara.VCharUserID = Preferences.Get("UserID", "");
                MenuHTMLContentPara.VCharUserCardID = GlobalVar.GlobalUserCardID;

                // For "HELP", "0" replaces the shared card id, so the request does not depend on
                // the selected card.
                if (strMenuValue == "HELP")
                {
                    MenuHTMLContentPara.VCharUserCardID = "0";
                }

                MenuHTMLContentPara.VCharMenuValue = strMenuValue;

                MemberCardAppMenuHTMLContent MenuHTMLContent = await apiSerivce.GetWebViewMenuHTMLValue(MenuHTMLContentPara);

                if (MenuHTMLContent == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                else
                {
                    // A reply that arrives with a status other than 200 shows the server's own
                    // ErrorMessage.
                    if (MenuHTMLContent.StatusCode != 200)
                    {
                        await DisplayAlert("Oops!", MenuHTMLContent.ErrorMessage, "Close");
                        return;
                    }

                    List<MemberCardAppMenuHTMLContentReturnObject> MenuHTMLContentReturn = MenuHTMLContent.ReturnObject;

                    if (MenuHTMLContentReturn == null || MenuHTMLContentReturn.Count == 0)
                    {
                        await DisplayAlert("Oops!", "No Records Found", "Close");
                        return;
                    }

                    // Only the first record is used, and any others are ignored.
                    string strHTMLContent = MenuHTMLContentReturn.First().PageHTMLContent;

                    if (!string.IsNullOrEmpty(strHTMLContent))
                    {
                        WebHTML.Source = new HtmlWebViewSource
                        {
                            Html = strHTMLContent
                        };
                    }
                    else
                    {
                        await DisplayAlert("Oops!", "Data Not Found", "Close");
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                // Both handlers show the same message, so an exception from the API call looks the
                // same as one raised here.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception ex)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            GlobalVar.GlobalUserCardID = null;
            var masterpage = new MasterPage();
            // Replacing MainPage drops the current navigation stack and makes a new HomePage the
            // detail page.
            Xamarin.Forms.Application.Current.MainPage = masterpage;
            masterpage.Detail = new NavigationPage(new HomePage());
        }
    }
}
