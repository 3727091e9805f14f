/*
 * Shows one member notification fetched by message ID. The page fills in the membership card
 * details, unread badge and HTML message body, and shows Previous and Next links only when the
 * response carries those IDs. Deleting the message calls the API, then either leaves the page or
 * loads the first notification that remains. `selectedNotification` holds the message on screen,
 * and every tap handler reads its IDs from it. Each request sends `GlobalVar.GlobalUserCardID`,
 * and a successful view overwrites that value with the returned card's ID.
 */
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\NotificationsDetailPage.xaml")]
    public partial class NotificationsDetailPage : ContentPage
    {
        /// <summary>
        /// Fields for the named elements of the page layout; the code uses them only after
        /// `InitializeComponent` has run in the constructor.
        /// </summary>
        private StackLayout StackLayoutNavigation;
        private Grid GridMenu;
        private Label LblNavigationTitle;
        private TapGestureRecognizer TapMenuNotifications;
        private Frame FrmMenuNotification;
        private Label LblMenuNotifications;
        private TapGestureRecognizer TapFrmMenuNotifications;
        private TapGestureRecognizer TapMenuHome;
        private Grid GridLoginPage;
        private ColumnDefinition gridColumn0;
        private ColumnDefinition gridColumn1;
        private ColumnDefinition gridColumn2;
        private Label LblCardNo;
        private Label LblCardExpiry;
        private Label LblMessageTitle;
        private Label LblMessageDate;
        private WebView WebViewNotificationDetails;
        private Label LblPreviousMsg;
        private TapGestureRecognizer TapPrevious;
        private TapGestureRecognizer TapDelete;
        private Label LblNextMsg;
        private TapGestureRecognizer TapNext;

        #region "Declaration"
        /// <summary>
        /// One service instance serves both the view and delete requests made by this page.
        /// </summary>
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Holds the notification being displayed; each successful load replaces it, and the
        /// Previous, Next and Delete taps take their message IDs from it.
        /// </summary>
        MemberViewNotificationList selectedNotification = new MemberViewNotificationList();
        #endregion

        public NotificationsDetailPage(string MessageID)
        {
            // `InitializeComponent` must come first because `SetPageUI` and the loader both set
            // properties on layout elements.
            InitializeComponent();
            SetPageUI();

            // The shared message ID is reset to empty; the load below uses only the `MessageID`
            // argument.
            GlobalVar.GlobalMessageID = "";
            // `async void` and not awaited, so the constructor returns and the page appears before
            // the data arrives.
            ViewViewNotificationDetailData(MessageID);
        }

        #region "Methods"
        /// <summary>
        /// On tablets wider than 720, content is held in a fixed 720-wide middle column with equal
        /// star columns on either side; for example, a 1024-wide grid leaves (1024 - 720) / 2 = 152
        /// on each side.
        /// </summary>
        private void SetPageUI()
        {
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private async void ViewViewNotificationDetailData(string MessageID)
        {
            // Both links are hidden before the request, so they appear only if this response
            // supplies the matching IDs.
            LblPreviousMsg.IsVisible = false;
            LblNextMsg.IsVisible = false;
            try
            {
                // Credentials come from stored preferences, with an empty string when a key is
                // missing, plus the card ID shared across pages.
                MemberViewNotificationPara dataObject = new MemberViewNotificationPara
                {
                    VCharDeviceID = Preferences.Get("AppUniqueID", ""),
                    VCharTokenID = Preferences.Get("TokenID", ""),
                    VCharUserID = Preferences.Get("UserID", ""),
                    VCharUserCardID = GlobalVar.GlobalUserCardID,
                    VCharMessageID = MessageID
                };
                var result = await apiSerivce.GetNotificationDetails(dataObject);

                // A null result, a non-200 status and an empty return list each show their own
                // alert and stop before any label is changed.
                if (result == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                else if (result.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", result.ErrorMessage, "Close");
                    return;
                }

                List<MemberViewNotificationReturnObject> returnObj = result.ReturnObject;
                if (returnObj == null || returnObj.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }
                // Only the first returned object is used.
                MemberViewNotificationReturnObject memberViewNoti = returnObj.FirstOrDefault();
                LblNavigationTitle.Text = memberViewNoti.ScreenTitle ?? "";

                List<MembershipCard> memberCards = memberViewNoti.MemberCards?.ToList();
                List<MemberViewNotificationList> notiList = memberViewNoti.Notifications?.ToList();

                #region "Details Info"
                if (memberCards != null && memberCards.Count > 0)
                {
                    MembershipCard card = memberCards.FirstOrDefault();
                    // Storing the returned card ID means later view and delete requests from this
                    // page send this card.
                    GlobalVar.GlobalUserCardID = card.UserCardID;
                    LblCardNo.Text = card.CardNo ?? "";
                    LblCardExpiry.Text = card.CardExpiry ?? "";
                    // The unread badge is hidden for "0" or an empty string; any other value, such
                    // as "3", is shown as its text.
                    if (card.NewMessages == "0" || card.NewMessages == "")
                    {
                        FrmMenuNotification.IsVisible = false;
                    }
                    else
                    {
                        FrmMenuNotification.IsVisible = true;
                        LblMenuNotifications.Text = card.NewMessages;
                    }
                }

                if (notiList != null)
                {
                    // Only the first notification in the list is displayed and becomes the current
                    // one.
                    selectedNotification = notiList.FirstOrDefault();
                    LblMessageTitle.Text = selectedNotification.MessageTitle;
                    LblMessageDate.Text = selectedNotification.MessageDate;
                    var htmlSource = new HtmlWebViewSource();
                    // The message text is inserted unchanged into a minimal HTML body, so any
                    // markup it contains is rendered by the web view.
                    htmlSource.Html = "<html><head></head><body>" + selectedNotification.MessageText + "</body></html>";
                    WebViewNotificationDetails.Source = htmlSource;

                    if (!string.IsNullOrEmpty(selectedNotification.PreviousMessageID))
                    {
                        LblPreviousMsg.IsVisible = true;
                    }
                    if (!string.IsNullOrEmpty(selectedNotification.NextMessageID))
                    {
                        LblNextMsg.IsVisible = true;
                    }
                }
                #endregion
            }
            catch (ArgumentNullException)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
                return;
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
                return;
            }
        }

        /// <summary>
        /// Sends the delete request with the same credential fields as a view, then decides where
        /// to go from the returned notification list.
        /// </summary>
        private async void DeleteViewNotificationDetailData(string MessageID)
        {
            try
            {
                MemberDeleteNotificationPara dataObject = new MemberDeleteNotificationPara
                {
                    VCharDeviceID = Preferences.Get("AppUniqueID", ""),
                    VCharTokenID = Preferences.Get("TokenID", ""),
                    VCharUserID = Preferences.Get("UserID", ""),
                    VCharUserCardID = GlobalVar.GlobalUserCardID,
                    VCharMessageID = MessageID
                };
                var result = await apiSerivce.DeleteNotificationDetails(dataObject);

                if (result == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                else if (result.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", result.ErrorMessage, "Close");
                    return;
                }

                List<MemberViewNotificationReturnObject> returnObj = result.ReturnObject;
                if (returnObj == null || returnObj.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }
                MemberViewNotificationReturnObject memberViewNoti = returnObj.FirstOrDefault();

                #region "Details Info"
                if (memberViewNoti.Notifications == null)//No notification left after delete
                {
                    // Returning to the previous page is the only way out when nothing remains to
                    // display.
                    await Navigation.PopAsync();
                    return;
                }

                List<MemberViewNotificationList> notiList = memberViewNoti.Notifications.ToList();

                if (notiList != null)
                {
                    selectedNotification = notiList.FirstOrDefault();
                    // Triggers a second request, a full view of the first remaining message, which
                    // refreshes labels, badge and links; it is not awaited.
                    ViewViewNotificationDetailData(selectedNotification.MessageID);
                }
                #endregion
            }
            catch (ArgumentNullException)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
                return;
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
                return;
            }
        }
        #endregion

        #region "Click Events"
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the shared card ID and replaces the whole main page with a new master page whose
        /// detail is a fresh navigation stack rooted at `HomePage`, discarding this page's stack.
        /// </summary>
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            GlobalVar.GlobalUserCardID = null;
            var masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }

        private void TapPrevious_Tapped(object sender, EventArgs e)
        {
            // The Previous label is visible only when `PreviousMessageID` was non-empty at the
            // last load.
            ViewViewNotificationDetailData(selectedNotification.PreviousMessageID);
        }

        private void TapNext_Tapped(object sender, EventArgs e)
        {
            // The Next label is visible only when `NextMessageID` was non-empty at the last load.
            ViewViewNotificationDetailData(selectedNotification.NextMessageID);
        }

        private void TapDelete_Tapped(object sender, EventArgs e)
        {
            // Deletes the message currently displayed, identified by the stored notification's
            // `MessageID`.
            DeleteViewNotificationDetailData(selectedNotification.MessageID);
        }
        #endregion
    }
}
