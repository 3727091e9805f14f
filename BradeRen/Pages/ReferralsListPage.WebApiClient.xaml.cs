/*
 * Shows a list of referrals fetched from a web API and opens an edit page for a tapped referral.
 * The constructor hides the list and starts a load on a background task, and pull-to-refresh
 * reruns the same load and then ends the refresh indicator. The load posts an empty guest view
 * model, deserializes the JSON reply and, when its status is true, shows the list and binds its
 * data on the main thread. A tapped referral is stored in Common.UserExtraDetail before
 * navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;
using BradeRen.Model;
using BradeRen.Client;
using BradeRen.Util;

namespace BradeRen.Pages
{
    public partial class ReferralsListPage : ContentPage
    {
        /// <summary>
        /// Recycling reuses cell views as rows scroll instead of creating one per item.
        /// </summary>
        ListViewCachingStrategy listViewCachingStrategy = ListViewCachingStrategy.RecycleElement;

        public ReferralsListPage()
        {
            InitializeComponent();
            // Kept hidden until a successful load binds data.
            MyReferralList.IsVisible = false;
            MyReferralList.HasUnevenRows = true;
            MyReferralList.CachingStrategy = listViewCachingStrategy;
            // Starts the load without awaiting it, so the constructor returns at once and UI
            // changes inside are marshalled back with BeginInvokeOnMainThread.
            Task.Factory.StartNew(async () => await GetReferralsList());
        }

        public async Task GetReferralsList()
        {
            System.Threading.Thread.CurrentThread.IsBackground = true;
            Common.ShowLoading();
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    GuestViewModel viewModel = new GuestViewModel();
                    string serviceResult = await WebApiClient.PostMethodJsonNetJson($"{Constant.GetReferralsList}", viewModel);
                    if (!string.IsNullOrEmpty(serviceResult))
                    {
                        GuestListModel result = Newtonsoft.Json.JsonConvert.DeserializeObject<GuestListModel>(serviceResult);
                        if (result.Status)
                        {
                            // ListView properties are set on the main thread because this method
                            // may run on a background thread.
                            Device.BeginInvokeOnMainThread(() => { MyReferralList.IsVisible = true; MyReferralList.ItemsSource = result.Data; });
                            Common.HideLoading();
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() => MyReferralList.IsVisible = false);
                            Common.HideLoading();
                            Common.DisplayException($"{Constant.InternetConnCheck}");
                            return;
                        }
                    }
                    else
                    {
                        // An empty reply hides the spinner but leaves the list as it was, with no
                        // message.
                        Common.HideLoading();
                    }
                }
                else
                {
                    Common.HideLoading();
                    Common.DisplayException($"{Constant.InternetConnCheck}");
                    return;
                }
            }
            catch (Exception exception)
            {
                Common.LogException(exception);
                Common.HideLoading();
                Common.DisplayException($"{Constant.SomeThingWentWrong}");
            }
        }

        private async void MyReferralList_Refreshing(object sender, EventArgs e)
        {
            await GetReferralsList();
            // Runs after the awaited load, so the refresh indicator stops whether or not the load
            // succeeded.
            MyReferralList.EndRefresh();
        }

        private void MyReferralList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Ignores a tap when there is no current selection.
                if (MyReferralList.SelectedItem == null)
                    return;

                // Tapped items that aren't ReferralModel are ignored.
                if (!(e.Item is ReferralModel item))
                    return;

                if (item != null)
                {
                    // The tapped referral is placed in shared state before the page is opened in
                    // edit mode.
                    Common.UserExtraDetail = item;
                    Common.NavigateToPage(new AddReferralPage(Constant.EDIT));
                }
                else
                {
                    Common.DisplayException($"{Constant.SomeThingWentWrong}");
                    return;
                }
            }
            catch (Exception exception)
            {
                // Errors here are only logged, with no message shown to the user.
                Common.LogException(exception);
            }
        }
    }
}
