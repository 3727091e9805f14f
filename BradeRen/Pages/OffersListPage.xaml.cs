/*
 * Loads the offers for one membership card from the API and shows them, together with the screen
 * title, card number and expiry, footer image and an unread-message badge. The constructor sets
 * the layout and then starts the async load without waiting, so the page appears before any data
 * arrives. A successful load stores the footer link and copies the request credentials into a
 * shared details parameter. Tapping an offer then adds that offer's promotion id to the shared
 * parameter and opens the detail page. Tapping the footer opens the stored link.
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

namespace BradeRen.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffersListPage : ContentPage {

        MembershipCard membershipCard;
        List<TopBanners> topBannersList;
        List<MemberOffersListData> offersList;
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Reused for every offer tap. The credentials are filled only at the end of a load that
        /// succeeds, and the promotion id is overwritten on each selection.
        /// </summary>
        MemberOfferDetailsPara memberOfferDetailsPara = new MemberOfferDetailsPara();
        /// <summary>
        /// Null until the load sets it, and empty when the response has no link. The footer tap
        /// ignores both cases.
        /// </summary>
        String FooterOpenURL;

        public OffersListPage(string userCardID) {

            InitializeComponent();
            SetPageUI();
            UpdateOffersListData(userCardID);

        }

        private void SetPageUI() {

            // Only tablets wider than 720 units get this layout: the middle column is fixed at 720
            // and the two star columns split what is left. For example, a 1024-wide screen gives
            // 152 on each side.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720) {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }


        }

        /// <summary>
        /// Each failure shows an alert and stops early. A null response counts as a connection
        /// failure, a non-200 status shows the server's own message, and a missing return object
        /// counts as no data.
        /// </summary>
        private async void UpdateOffersListData(string userCardID) {

            try {

                MemberOffersListReturnObject memberOffersListReturnObject = new MemberOffersListReturnObject();
                MembershipCard membershipCard = new MembershipCard();

                MemberOffersListPara offerslistPara = new MemberOffersListPara();

                // A key that is missing from Preferences becomes an empty string and is sent as it
                // is.
                offerslistPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                offerslistPara.VCharTokenID = Preferences.Get("TokenID", "");
                offerslistPara.VCharUserID = Preferences.Get("UserID", "");
                offerslistPara.VCharUserCardID = userCardID;
                MemberOffersList memberOffersList = await apiSerivce.GetOffersList(offerslistPara);

                if (memberOffersList == null) {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (memberOffersList.StatusCode != 200) {
                    await DisplayAlert("Oops!", memberOffersList.ErrorMessage, "Close");
                    return;
                }

                memberOffersListReturnObject = memberOffersList.ReturnObject;
                if (memberOffersListReturnObject == null) {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }
                LblNavigationTitle.Text = memberOffersListReturnObject.ScreenTitle ?? "";

                 FooterOpenURL = memberOffersListReturnObject.PrgRunByImgOpenURL??"";
                membershipCard = memberOffersListReturnObject.ActiveMemberCard;
               
                

                // If TopBannersList is null, ToList throws ArgumentNullException, which the
                // handler below reports as a connection failure.
                topBannersList = memberOffersListReturnObject.TopBannersList.ToList();

                if (memberOffersListReturnObject.OffersList != null) {
                    offersList = memberOffersListReturnObject.OffersList.ToList();
                }

                if (membershipCard != null) {
                    LblCardNo.Text = membershipCard.CardNo ?? "";
                    LblCardExpiry.Text = membershipCard.CardExpiry ?? "";
                   

                    ImgFooterBanner.Source = membershipCard.PrgRunByImgURL ?? "";

                    // The badge is hidden for "0" or an empty string. Any other value, such as
                    // "3", shows the badge with that text.
                    if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "") {
                        FrmMenuNotification.IsVisible = false;
                    }
                    else {
                        FrmMenuNotification.IsVisible = true;
                        LblMenuNotifications.Text = membershipCard.NewMessages;
                    }
                }

                if (offersList != null) {
                    LvOffersList.ItemsSource = offersList;
                }
                else {

                    // Returning here skips the credential copy below.
                    await DisplayAlert("Oops!", "Data Not Found", "Close");

                    return;

                }

              

             

                // The detail request reuses the same device, token, user and card values as the
                // list request.
                memberOfferDetailsPara.VCharDeviceID = offerslistPara.VCharDeviceID;
                memberOfferDetailsPara.VCharTokenID = offerslistPara.VCharTokenID;
                memberOfferDetailsPara.VCharUserID = offerslistPara.VCharUserID;
                memberOfferDetailsPara.VCharUserCardID = offerslistPara.VCharUserCardID;


            }

            catch (ArgumentNullException ex) {

                // Both handlers show the same message and swallow the exception, so the page stays
                // open with whatever was already filled in.
                ValidationHelper.ShowErrorMsg("Connection Failed");

            }
            catch (Exception ex) {
                ValidationHelper.ShowErrorMsg("Connection Failed");

            }



        }

        //--------------------------------------------------------
        //Navigation Bar   Events  
        //--------------------------------------------------------

        private void TapMenuNotifications_Tapped(object sender, EventArgs e) {
            
            // Uses the global card id, not the id that was passed to the constructor.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
            
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e) {
            // Clears the global card id and replaces the whole main page with a new master page
            // whose detail is a new navigation stack starting at the home page. This drops the
            // current back stack.
            GlobalVar.GlobalUserCardID = null;
            MasterPage masterpage = new MasterPage();
            Application.Current.MainPage = masterpage;
            masterpage.Detail = new NavigationPage(new HomePage());
        }

        private void LvOffersList_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Resetting SelectedItem to null below raises this event again, and this guard ignores
            // that second call.
            if (e == null || e.SelectedItem == null) {
                return;
            }
            MemberOffersListData memberOffersListData = e.SelectedItem as MemberOffersListData;
            // Clearing the selection lets the same row be tapped again.
            LvOffersList.SelectedItem = null;
            memberOfferDetailsPara.VCharPromotionID = memberOffersListData.PromotionID;
           

                Navigation.PushAsync(new OffersDetailPage(memberOfferDetailsPara));
            
           
        }

        private void TapFooterUrl_Tapped(object sender, EventArgs e) {
            if (!String.IsNullOrEmpty(FooterOpenURL)) {
                // Not awaited, so the link opens in the background.
                Launcher.OpenAsync(FooterOpenURL);

            }


        }
    }
}
