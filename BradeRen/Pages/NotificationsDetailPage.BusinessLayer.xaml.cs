/*
 * Shows one notification at a time from a JSON notification list, with previous/next paging and a
 * delete action that is sent to the server. The constructor deserializes the card summary to fill
 * the card number and expiry, then deserializes the notification list and renders the entry at the
 * starting index. The paging handlers move mIndex and call ShowNotifications, which also greys out
 * the previous or next link at either end of the list. Deleting removes the entry locally, sends
 * the remaining list through BusinessLayer.UpdateCardNotifications, and puts the entry back if the
 * token check or the update does not succeed.
 */
using Newtonsoft.Json;
using BradeRen.Classes;
using BradeRen.Classes.Utilities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BradeRen.Classes.Model;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsDetailPage : ContentPage
    {
        #region Globals
        Model mModel;
        BusinessLayer mBusinessLayer;
        NotificationList mNotification;
        string mCardNumber;
        string mMemberCardName;
        string mValidTill;
        /// <summary>
        /// The notification JSON exactly as the constructor received it;
        /// TapFrmMenuNotifications_Tapped passes it on when it reopens this page.
        /// </summary>
        string mNotificationsStr;
        public delegate void ReloadPageDelegate();
        /// <summary>
        /// Raised after a successful delete so that whoever set it can refresh its own view; it
        /// stays null unless assigned.
        /// </summary>
        public ReloadPageDelegate ReloadPageEvent;
        /// <summary>
        /// Zero-based position in mNotification.Details of the message on screen.
        /// </summary>
        int mIndex = 0;

        const string ActiveButton = "#6E6E6E";
        const string InActiveButton = "#e1e1e1";

        const string ActiveText = "#6E6E6E";
        const string InActiveText = "#c1c1c1";
        #endregion

        #region Layout
        StackLayout StackLayoutNavigation;
        Grid GridMenu;
        Label LblNavigationTitle;
        TapGestureRecognizer TapMenuNotifications;
        Frame FrmMenuNotification;
        TapGestureRecognizer TapFrmMenuNotifications;
        Label LblMenuNotifications;
        TapGestureRecognizer TapMenuHome;
        Grid GridLoginPage;
        ColumnDefinition gridColumn0;
        ColumnDefinition gridColumn1;
        ColumnDefinition gridColumn2;
        Label LblCardNo;
        Label LblCardExpiry;
        Label LblMessageTitle;
        Label LblMessageDate;
        WebView WebViewNotificationDetails;
        Label LblPreviousMsg;
        TapGestureRecognizer TapPrevious;
        TapGestureRecognizer TapDelete;
        Label LblNextMsg;
        TapGestureRecognizer TapNext;
        #endregion

        #region Constructor
        public NotificationsDetailPage(string notifications, string cardsSummery, string memberCardName, int index)
        {
            InitializeComponent();
            mBusinessLayer = new BusinessLayer();
            mModel = Model.GetInstance();
            mNotificationsStr = notifications;
            var cards = JsonConvert.DeserializeObject<MembershipCardsSummaryList>(cardsSummery);
            mMemberCardName = memberCardName;
            mCardNumber = string.Empty;
            mValidTill = string.Empty;
            mIndex = index;
            // Each card overwrites mCardNumber, so the last card's codes are shown. mValidTill
            // changes only for cards that have a ValidTo. For example, if the first card has a
            // ValidTo and the second does not, the number comes from the second card and the date
            // from the first.
            foreach (var card in cards.Details)
            {
                mCardNumber = card.AlphaCode1 + " " + card.AlphaCode2;
                if (card.ValidTo.HasValue)
                    mValidTill = card.ValidTo.Value.ToString("dd MMM yyyy");
            }
            var notificationsDetail = JsonConvert.DeserializeObject<NotificationList>(notifications);
            mNotification = notificationsDetail;
            // With no Details, nothing is rendered and the labels keep their XAML values.
            if (mNotification.Details != null)
                ShowNotifications(mIndex);
        }

        private void ShowNotifications(int index)
        {
            // The card labels are refreshed on every call. The title starts as the member card
            // name and is replaced only when the index points at a valid message.
            LblCardNo.Text = mCardNumber;
            LblCardExpiry.Text = mValidTill;
            LblMessageTitle.Text = mMemberCardName;
            if (mNotification != null)
                if (mNotification.Details != null)
                {
                    if (mNotification.Details.Count > 0)
                    {
                        // An out-of-range index leaves the WebView and date unchanged and the
                        // title as the card name.
                        if (index >= 0 && index < mNotification.Details.Count)
                        {
                            var message = mNotification.Details[index];
                            WebViewNotificationDetails.Source = new HtmlWebViewSource
                            {
                                Html = message.MessageText,
                            };
                            LblMessageDate.Text = message.Date.ToString("dd MMM yyyy");
                            LblMessageTitle.Text = message.MessageTitle;
                            // This method only disables links. Re-enabling is done by the tap
                            // handlers before they call it. With a single message, index 0
                            // disables both links.
                            if (index == 0)
                            {
                                LblPreviousMsg.TextColor = Color.FromHex(InActiveText);
                                TapPrevious.IsEnabled = false;
                            }

                            if (index == mNotification.Details.Count - 1)
                            {
                                LblNextMsg.TextColor = Color.FromHex(InActiveText);
                                TapNext.IsEnabled = false;
                            }
                        }
                    }
                }
        }
        #endregion

        #region Events
        void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            FrmMenuNotification.IsVisible = !FrmMenuNotification.IsVisible;
        }
        void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Pushes a new HomePage onto the stack instead of popping back.
            Navigation.PushAsync(new HomePage());
        }
        void TapFrmMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // Rebuilds the page at the current index, serializing mModel.CardSummery in place of
            // the summary that was passed in originally.
            Navigation.PushAsync(new NotificationsDetailPage(mNotificationsStr, JsonConvert.SerializeObject(mModel.CardSummery), mMemberCardName, mIndex));
        }
        void TapPrevious_Tapped(object sender, EventArgs e)
        {
            if (mIndex > 0)
            {
                mIndex -= 1;
                LblPreviousMsg.TextColor = Color.FromHex(ActiveText);
                LblNextMsg.TextColor = Color.FromHex(ActiveText);
                TapPrevious.IsEnabled = true;
                TapNext.IsEnabled = true;
                ShowNotifications(mIndex);
            }
        }
        void TapDelete_Tapped(object sender, EventArgs e)
        {
            if (mNotification.Details != null)
            {
                if (mIndex >= 0 && mIndex < mNotification.Details.Count)
                {
                    var removed = mNotification.Details[mIndex];
                    // The entry is removed before the call because the serialized list sent to the
                    // server must already exclude it.
                    mNotification.Details.RemoveAt(mIndex);
                    if (mBusinessLayer.ValidateToken())
                    {
                        var response = mBusinessLayer.UpdateCardNotifications(mModel.CardSummery, mModel.LoyaltyNo, mModel.LastUsedAppGuid, mModel.LastUsedAppName, mModel.AccessToken, mModel.GeneralToken, JsonConvert.SerializeObject(mNotification));
                        if (response != null)
                        {
                            if (response.Item1)
                            {
                                UtilityData.ReloadNotifications = true;
                                if (ReloadPageEvent != null)
                                    ReloadPageEvent();
                                // Moves back one place so the previous message is shown. At index
                                // 0 the index stays put, which now shows the message that followed
                                // the deleted one. For example, with three messages, deleting
                                // index 2 shows the new index 1, and deleting index 0 shows the
                                // former index 1 at 0.
                                if (mIndex > 0)
                                    mIndex -= 1;
                                // Deleting the last remaining message closes the page.
                                if (mNotification.Details.Count > 0)
                                    ShowNotifications(mIndex);
                                else
                                    Navigation.PopAsync();
                                return;
                            }
                        }
                    }
                    // Reached when the token is invalid, the response is null or Item1 is false.
                    // Reinserting at the same index keeps the local list in line with what the
                    // server still holds.
                    mNotification.Details.Insert(mIndex, removed);
                }
            }
        }
        void TapNext_Tapped(object sender, EventArgs e)
        {
            if (mNotification.Details != null)
            {
                // Advances only while a later message exists, which keeps mIndex below Count.
                if (mIndex < (mNotification.Details.Count - 1))
                {
                    mIndex += 1;
                    LblPreviousMsg.TextColor = Color.FromHex(ActiveText);
                    LblNextMsg.TextColor = Color.FromHex(ActiveText);
                    TapPrevious.IsEnabled = true;
                    TapNext.IsEnabled = true;
                    ShowNotifications(mIndex);
                }
            }
        }
        #endregion

    }
}
