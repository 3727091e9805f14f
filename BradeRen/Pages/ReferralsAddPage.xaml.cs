/*
 * Shows the member's card details, a new-message badge and a self-advancing banner carousel, then
 * lets the member submit a referral guest. The add button validates the three entries first. It
 * then posts them together with the stored device, token and user IDs and the global card ID. A
 * null reply or a non-200 status stops with an alert. Success rebuilds the master page on the card
 * dashboard. Home clears the global card ID and resets to the home page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Helpers;
using BradeRen.Models;

namespace BradeRen.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReferralsAddPage : ContentPage
	{
		/// <summary>
		/// Used only by the add-referral handler to post the new guest.
		/// </summary>
		private Services.ApiService apiSerivce = new Services.ApiService();
		//--------------------------- Loading Default data---------------------------

		public ReferralsAddPage(MembershipCard membershipCard, List<TopBanners> topBannersList)
		{
			InitializeComponent();
			SetPageUI();
			UpdateReferralsListData(membershipCard, topBannersList);
		}
		private void SetPageUI()
		{
			//--------------------------- Additional Views Setup ---------------------------
			if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720f)
			{
				// Tablets wider than 720 get a fixed 720-wide middle column flanked by two equal
				// star columns, which centres the content.
				StackLayoutNavigation.WidthRequest = 720f;
				gridColumn0.Width = new GridLength(1f, GridUnitType.Star);
				gridColumn1.Width = new GridLength(720f);
				gridColumn2.Width = new GridLength(1f, GridUnitType.Star);
			}
		}

		private void UpdateReferralsListData(MembershipCard membershipCard, List<TopBanners> topBannersList)
		{
			//--------------------------- Updateing Currnet Card Details ---------------------------
			LblCardNo.Text = String.IsNullOrEmpty(membershipCard.CardNo) ? "" : membershipCard.CardNo;
			LblCardExpiry.Text = String.IsNullOrEmpty(membershipCard.CardExpiry) ? "" : membershipCard.CardExpiry;
			//--------------------------- Updateing MenuNotification ---------------------------
			if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "")
			{
				// The badge hides for a count of "0" or an empty string; any other text is shown
				// as the count.
				FrmMenuNotification.IsVisible = false;
			}
			else
			{
				FrmMenuNotification.IsVisible = true;
				LblMenuNotifications.Text = membershipCard.NewMessages;
			}
			if (topBannersList != null)
            {
				UpdateCarouselImages(topBannersList);
            }
		}

		private void UpdateCarouselImages(List<TopBanners> topBannersList)
		{
			//--------------------------- In-Built Carousel ---------------------------
			TheCarousel.ItemsSource = topBannersList;
			// Every 5 seconds the carousel moves one banner forward and wraps, so with 3 banners
			// position 2 goes to (2+1)%3 = 0. The Count check avoids a modulo by zero on an empty
			// list. Returning Parent != null stops the timer once the page is detached.
			Device.StartTimer(TimeSpan.FromSeconds(5), () =>
			{
				if (topBannersList.Count > 0)
					TheCarousel.Position = (TheCarousel.Position + 1) % topBannersList.Count;
				return Parent != null;
			});
		}

		private void TapMenuNotifications_Tapped(object sender, EventArgs e)
		{
			// Opens the notification list for whichever card ID is currently held globally.
			Navigation.PushAsync(new Pages.NotificationsListPage(GlobalVar.GlobalUserCardID));
		}

		private void TapMenuHome_Tapped(object sender, EventArgs e)
		{
			// The card ID is cleared before MainPage is replaced, so home opens with no card
			// selected.
			GlobalVar.GlobalUserCardID = null;
			MasterPage masterPage = new MasterPage();
			Application.Current.MainPage = masterPage;
			masterPage.Detail = new NavigationPage(new HomePage());
		}
		//--------------------------- Tap Events ---------------------------
		private void BtnCancel_Clicked(object sender, EventArgs e)
		{
			Navigation.PopAsync();
		}

		private async void BtnAddReferral_Clicked(object sender, EventArgs e)
		{
			//--------------------------- Checking Validation - Do Not Proceed If Invalid ---------------------------
			if (!ValidateReferralsAddForm())
			{
				// The per-field messages are already written to the error labels by the validator;
				// this alert only blocks submission.
				await DisplayAlert("Oops!", "Enter Correct Data", "Close");
				return;
			}

			try
			{
				//--------------------------- Creating Para for API call ---------------------------
				MemberAddReferralsPara para = new MemberAddReferralsPara();
				// Missing preference keys fall back to empty strings rather than null.
				para.VCharDeviceID = Preferences.Get("AppUniqueID", "");
				para.VCharTokenID = Preferences.Get("TokenID", "");
				para.VCharUserID = Preferences.Get("UserID", "");
				para.VCharUserCardID = GlobalVar.GlobalUserCardID;
				para.VCharGuestName = EntGuestName.Text;
				para.VCharGuestMobileNo = EntGuestMobile.Text;
				para.VCharGuestMobileNo2 = EntGuestAltMobile.Text;
				//--------------------------- API call ---------------------------
				MemberAddReferrals apiStatus = await apiSerivce.PostAddReferrals(para);
				//--------------------------- Evaluating API Status ---------------------------
				if (apiStatus == null)
				{
					await DisplayAlert("Oops!", "Connection Failed", "Close");
					return;
				}
				if (apiStatus.StatusCode != 200) 
				{ 
					await DisplayAlert("Oops!", apiStatus.ErrorMessage, "Close");
					return;
				}
				await DisplayAlert("Update", "Referral Added Successfully ", "Close");

				// The card ID captured in para before the call is written back, so the dashboard
				// opens for the same card the referral was added to.
				GlobalVar.GlobalUserCardID = para.VCharUserCardID;
				MasterPage masterPage = new MasterPage();
				masterPage.UpdateMenuList("");
				Application.Current.MainPage = masterPage;
				GlobalVar.GlobalUserCardID = para.VCharUserCardID;
				masterPage.Detail = new NavigationPage(new CardDashbordPage());
			}
			catch (ArgumentNullException)
			{
				// Every exception type ends in the same message, shown through the helper rather
				// than a page alert.
				ValidationHelper.ShowErrorMsg("Connection Failed");
			}
			catch (Exception)
			{
				ValidationHelper.ShowErrorMsg("Connection Failed");
			}
		}

		private bool ValidateReferralsAddForm()
		{
			// All three checks always run because none short-circuits, so every field's error
			// label is refreshed in one pass. A null entry text is checked as an empty string.
			bool check = true;
			if (!ValidationHelper.CheckIsValidProfileName(EntGuestName.Text ?? "", true, LblEntGuestNameError, "Enter Correct Name")) check = false;
			if (!ValidationHelper.CheckIsValidMobile(EntGuestMobile.Text ?? "", true, LblEntGuestMobileError, "Incorrect Mobile Nubmer")) check = false;
			if (!ValidationHelper.CheckIsValidMobile(EntGuestAltMobile.Text ?? "", false, LblEntGuestAltMobileError, "Incorrect Mobile Nubmer")) check = false;
			return check;
		}
	}
}
