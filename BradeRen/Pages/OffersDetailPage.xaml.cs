/*
 * Shows one member offer's details. The constructor adjusts the layout for wide tablets, then
 * starts an asynchronous load through ApiService that fills the title, the offer image and two web
 * views. The detail data is kept in a field so the call button can read its contact number later.
 * The offer and terms buttons switch which web view is visible, and the menu taps navigate away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffersDetailPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        MemberOfferDetailsPara memberOfferDetailsPara = new MemberOfferDetailsPara();
        MemberOfferDetailsData memberOfferDetailsData = new MemberOfferDetailsData();
        /// <summary>
        /// ViewOfferDetailData is async void, so the constructor returns before any data arrives,
        /// and load errors are handled inside that method rather than thrown here.
        /// </summary>
        public OffersDetailPage(MemberOfferDetailsPara PagePara)
        {
            InitializeComponent();
            SetPageUI();
            memberOfferDetailsPara = PagePara;
            ViewOfferDetailData(memberOfferDetailsPara);
        }

        private void SetPageUI()
        {
            // Only tablets wider than 720 get a fixed 720-wide centre column. The two star columns
            // split the rest equally, so if the grid fills a 1024-wide screen each side gets 152.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Each failure shows its own alert and stops: a null response, then a non-200 status code,
        /// then a missing return object. Only after all three checks pass are the controls filled.
        /// </summary>
        private async void ViewOfferDetailData(MemberOfferDetailsPara PagePara)
        {
            try
            {
                MemberOfferDetails offerDetails = await apiSerivce.GetMemberOfferDetails(PagePara);
                if (offerDetails == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                if (offerDetails.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", offerDetails.ErrorMessage, "Close");
                    return;
                }
                MemberOfferDetailsReturnObject returnObject = offerDetails.ReturnObject;
                if (returnObject == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }
                LblNavigationTitle.Text = returnObject.ScreenTitle ?? "";
                var aMemberCard = returnObject.ActiveMemberCard;
                // Stored in the field rather than a local so that BtnCall_Clicked can read
                // ContactMobile after loading finishes. It stays as an empty object if loading
                // fails.
                memberOfferDetailsData = returnObject.OfferDetailsData;
                // ToList on a null sequence throws ArgumentNullException. That lands in the catch
                // below and shows "Connection Failed" instead of an alert.
                var aMemberOtherCardsList = returnObject.MemberOtherCardsList.ToList();
                var topBannersList = returnObject.PromotionBannersList.ToList();
                if (memberOfferDetailsData != null)
                {
                    ImgOffer.Source = memberOfferDetailsData.ThumbImgURL ?? "";
                    WebViewOfferDetails.Source = new HtmlWebViewSource { Html = memberOfferDetailsData.PromotionHTML };
                    WebViewOfferTerms.Source = new HtmlWebViewSource { Html = memberOfferDetailsData.PromotionTC };
                }
                if (topBannersList != null)
                {
                    UpdateCarouselImages(topBannersList);
                }
            }
            catch (ArgumentNullException)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private void UpdateCarouselImages(List<PromotionBanners> topBannersList)
        {
        }

        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // PushAsync is not awaited, so the tap handler returns before navigation completes.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clearing the global card ID and replacing Application.Current.MainPage discards this
            // page's whole navigation stack, so Back cannot return here.
            GlobalVar.GlobalUserCardID = null;
            MasterPage masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }

        void BtnOffer_Clicked(System.Object sender, System.EventArgs e)
        {
            // Both resource keys must exist in the application resources, or the lookup fails
            // before any visibility change.
            BtnOffer.BackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"];
            BtnTnC.BackgroundColor = (Color)Application.Current.Resources["AltButtonBackgroundColor"];
            WebViewOfferDetails.IsVisible = true;
            WebViewOfferTerms.IsVisible = false;
        }

        void BtnTnC_Clicked(System.Object sender, System.EventArgs e)
        {
            BtnTnC.BackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"];
            BtnOffer.BackgroundColor = (Color)Application.Current.Resources["AltButtonBackgroundColor"];
            WebViewOfferDetails.IsVisible = false;
            WebViewOfferTerms.IsVisible = true;
        }

        void BtnCall_Clicked(System.Object sender, System.EventArgs e)
        {
            // If no data has loaded yet or the number is empty, the tap does nothing and shows no
            // message.
            if (memberOfferDetailsData != null && !String.IsNullOrEmpty(memberOfferDetailsData.ContactMobile))
            {
                try
                {
                    // PhoneDialer throws FeatureNotSupportedException on devices that cannot place
                    // calls. Every failure type is shown with the same "Call Failed" message.
                    PhoneDialer.Open(memberOfferDetailsData.ContactMobile);
                }
                catch (ArgumentNullException)
                {
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (FeatureNotSupportedException)
                {
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (Exception)
                {
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
            }
        }
    }
}
