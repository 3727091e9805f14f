/*
 * Fetches a member survey from the remote service for the current SUID and outlet code, then binds
 * the returned survey and its questions to the page and shows the member's average rating as a row
 * of five star glyphs. The constructor stores this page's navigation, connection, message and
 * error handlers and its web view in PageService.Node, so code holding that node reaches this
 * instance. GetUW_SurveyDetails makes the blocking network call on a worker thread and hands the
 * results to the UI thread through InvokeUI, where a local status code decides which alert or
 * binding path runs. The other members handle navigation taps and alerts, build a member payload,
 * load HTML into the web view and look up members by ID.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using System.Net.Http.Headers;
using System.Collections.Generic;
using static BradeRen.Utils;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyViewPage: ContentPage
	{
		#region Variables

		HttpClient apiClient;
        List<mSurveyQuestion> mSurveyQuestions;
        GetTablesData getTablesBase;
        mGetTables getTables;
        List<mTables> getLstTables;
		/// <summary>
		/// Assigned on the worker thread in GetUW_SurveyDetails and read later inside the InvokeUI
		/// callback, so the callback relies on that assignment happening first.
		/// </summary>
		mSurveyData getPayloadObj;

		#endregion

		#region Constructor
		public SurveyViewPage (EventServerDetails _evntSrv,mMemberSurvey _payload,string _outletcode)
		{
			// InitializeComponent creates the XAML-named elements such as APIWebView and FgLoader,
			// so it has to run before they are handed to PageService.Node below.
			InitializeComponent ();
			#region Global Declaration

			// The starting mBinding lets TapMenuHome_Tapped set BackNavigation. Once a survey
			// loads, BindingContext is replaced by Bind_Survey, and that pattern match then
			// succeeds only if Bind_Survey is also an mBinding.
			BindingContext = new mBinding ();
			PageService.Node.main_node = EventHandlerNavigationPage;
            PageService.Node.cont_node = ProceedConnection;
            PageService.Node.msg_node = MessageConfirmationAsync;
            PageService.Node.err_node = ErrorMessageConfirm;
            PageService.Node.wb = APIWebView;

            #endregion
        }

        #endregion

        #region Async Event Handler

        #region GetUW_SurveyDetails

        /// <summary>
        /// Event handler that shows the loader and runs the request on the thread pool. Awaiting
        /// Task.Run returns control once the worker lambda ends, but the UI callback it schedules
        /// may still be pending.
        /// </summary>
        private async void GetUW_SurveyDetails(object sender, EventArgs e)
        {
            Utils.OpenCustomLoader(FgLoader, "Getting Survey ...");
            await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    Utils.OpenCustomLoader(FgLoader, "Getting Survey ...");
                    var pload = new UW_SurveyObj();
                    // The request identifies the survey by the stored SUID and the outlet code
                    // currently displayed on the page.
                    pload.suid_int = Helpers.Settings.GlobalSUIDInt;
                    pload.outletcode_str = DisplayOutletCodeLoc;


                    // Results are mapped to codes here: 404 means the service answered true and
                    // the survey data was decoded, and 0 means it answered false. In the UI
                    // callback, 404 leads to survey handling, 0 to the connection message, and any
                    // other value to the generic application error.
                    int statuscode_int = -99;


                    // New API with encryption

                    var appdata = _ph.AppData(Utils.Constants.API_MOBILE_AUTH, JsonConvert.SerializeObject(pload), Helpers.Settings.GlobalConnStringURL);

                    var client = new System.Net.WebClient();

                    client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";

                    // UploadString blocks this worker thread until the response arrives. Network
                    // or HTTP errors thrown here go to the catch below.
                    var result = client.UploadString(Utils.IPConfigString() + "Service1.svc/WebInvokeUW_Survey", "POST", JsonConvert.SerializeObject(appdata));

                    // The raw response is read as a JSON boolean, and only true continues to
                    // decoding.
                    bool status = JsonConvert.DeserializeObject<bool>(result);



                    if (status == true)
                    {
                        // The same response text is passed back through _ph.AppData, and the
                        // string form of that result is deserialized as the survey payload.
                        var str = _ph.AppData(Utils.Constants.API_MOBILE_AUTH, result, Helpers.Settings.GlobalConnStringURL);
                        getPayloadObj = JsonConvert.DeserializeObject<mSurveyData>(str.ToString());

                        statuscode_int = 404;
                    }
                    else
                    {
                        statuscode_int = 0;
                    }

                    // UI changes are marshalled to the main thread, and the loader is closed
                    // before any alert appears.
                    InvokeUI(async () =>
                    {
                        CloseCustomLoader(FgLoader);
                        if (statuscode_int == 404)
                        {
                            // Any Status other than 101 shows the service's ExceptionMessage as
                            // the title and Message as the body, and nothing is bound.
                            if (getPayloadObj.Status != 101)
                            {
                                await MessageConfirmationAsync(getPayloadObj.ExceptionMessage, getPayloadObj.Message, Constants.ERROR);
                            }
                            else
                            {
                                // The checks run in order: a bill-date flag of 0 blocks first,
                                // then an interaction flag of 1. Only when neither applies are the
                                // survey and its questions bound.
                                if (getPayloadObj.Survey.HasValidBillDate == 0)
                                {
                                    await MessageConfirmationAsync(getPayloadObj.Survey.HasValidBillDateResponse, getPayloadObj.Message, Constants.ERROR);
                                }
                                else if (getPayloadObj.Survey.HasInteractionDone == 1)
                                {
                                    await MessageConfirmationAsync(getPayloadObj.Survey.HasInteractionDoneResponse, getPayloadObj.Message, Constants.ERROR);
                                }
                                else
                                { 
                                    BindingContext = getPayloadObj.Survey.Bind_Survey;
                                    LvSurveyQuestionsList.ItemsSource = getPayloadObj.Survey.Member_Survey.SurveyQuestions;
                                    // Longer feedback is cut for display. For example, a
                                    // 230-character text becomes its first 220 characters plus
                                    // "...", 223 characters in all, and the alert reports 230.
                                    // Either branch shows a reminder that includes the full
                                    // character count.
                                    if(MainFeedBack.Count()>220)
                                    { 
                                        LblMemberFeedback.Text = MainFeedBack.Substring(0, 220) + "...";
                                        await MessageConfirmationAsync("Just to Remind you Suggesstion / Comments are having I maximum of 250 characters. You have already entered " + MainFeedBack.Count().ToString() + " characters. Also, Not all the characters sent to Contoso due to some technical issues .", getPayloadObj.Message, Constants.ERROR);
                                    }
                                    else
                                        await MessageConfirmationAsync("Just to Remind you Suggesstion / Comments are having I maximum of 250 characters. You have already entered " + MainFeedBack.Count().ToString() + " characters.", getPayloadObj.Message, Constants.ERROR);


                                    string Rating = "";

                                    // Double.Parse uses the current culture's number format.
                                    double Avg= Double.Parse(getPayloadObj.Survey.Member_Survey.memberavgrating);
                                    // Math.Round defaults to banker's rounding, so 2.5 becomes 2,
                                    // 3.5 becomes 4 and 4.4 becomes 4.
                                    int roundedRating = (int)Math.Round(Avg); //has to be int otherwise will fail

                                    // A rounded value n from 1 to 5 gives n red stars followed by
                                    // 5 − n blank stars. Any other value, such as 0 from an
                                    // average of 0.4 or 0.5, leaves the label empty.
                                    switch (roundedRating)
                                    {
                                        case 1:
                                            Rating = Constants.ICOFONT_RED_STAR + Constants.ICOFONT_BLANK_STAR + Constants.ICOFONT_BLANK_STAR + Constants.ICOFONT_BLANK_STAR + Constants.ICOFONT_BLANK_STAR;
                                            break;
                                        case 2:
                                            Rating = Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_BLANK_STAR + Constants.ICOFONT_BLANK_STAR + Constants.ICOFONT_BLANK_STAR;
                                            break;
                                        case 3:
                                            Rating = Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_BLANK_STAR + Constants.ICOFONT_BLANK_STAR;
                                            break;
                                        case 4:
                                            Rating = Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_BLANK_STAR;
                                            break;
                                        case 5:
                                            Rating = Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR + Constants.ICOFONT_RED_STAR;
                                            break;
                                        default:
                                            Rating = "";
                                            break;
                                    }

                                    LblMemberAvgRating.Text = Rating;
                                }
                            }
                        }
                        else if (statuscode_int == 0)
                        {
                            await MessageConfirmationAsync(Constants.MSG_CONNECTION_PROBLEM, Constants.MSG_KINDLY_CHECK_CONN, Constants.INFORMATION);
                        }
                        else
                        {
                            await MessageConfirmationAsync(Constants.MSG_APP_ERROR, Constants.MSG_DETAILS_NOT_MET, Constants.ERROR);
                        }
                    });
                }
                catch (Exception ex)
                {
                    CloseCustomLoader(FgLoader);
                    // Handles exceptions raised on the worker thread before the UI callback is
                    // queued. It closes the loader and reports the message prefix together with
                    // the full exception text.
                    SendExceptionReport(ex, Constants.MSG_ERROR_CAUGHT + ex.ToString());
                }
            });

        }



        #endregion

      

        #endregion

        #region Other Functions


		#region TapGestureRecognizer

        /// <summary>
        /// The push is not awaited, so BackNavigation is set while navigation may still be in
        /// progress.
        /// </summary>
        void TapMenuHome_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new WelcomePage());
            if (BindingContext is mBinding binding)
            {
                binding.BackNavigation = Constants.STR_DOUBLEBACK;
            }
        }

        #endregion

        #region Messaging

        /// <summary>
        /// Only the three known types show an alert, and any other type returns without showing
        /// anything. Alerts go through Application.Current.MainPage rather than this page, and the
        /// CONFIRMATION choice is not passed back to the caller.
        /// </summary>
        public async Task MessageConfirmationAsync(String title, String msg, String type)
        {
            switch (type)
            {
                case Constants.INFORMATION:
                    await Application.Current.MainPage.DisplayAlert(title, msg, Constants.OK);
                    break;
                case Constants.CONFIRMATION:
                    await Application.Current.MainPage.DisplayAlert(title, msg, Constants.YES, Constants.NO);
                    break;
                case Constants.ERROR:
                    await Application.Current.MainPage.DisplayAlert(title, msg, Constants.OK);
                    break;
                default:
                    break;
            }
        }

		#endregion

		#region Top Navigation Bar

		#region EventHandlerNavigationPage

		/// <summary>
		/// Registered as PageService.Node.main_node. Only "homepage" acts, pushing a new
		/// NavigationPage that wraps WelcomePage, and other type values are ignored.
		/// </summary>
		void EventHandlerNavigationPage(object sender, EventArgs e, string type)
        {
            switch (type)
            {
                case "homepage":

                    NavigationPage NavigatePage = new NavigationPage(new WelcomePage());
                    Navigation.PushAsync(NavigatePage);
                    break;
            }
        }

        #endregion

        #endregion

        #region Set HTTP Queries
        /// <summary>
        /// Builds the member and outlet JSON from stored settings. If serialization throws, the
        /// error is reported through ErrorMessageConfirm and an empty string is returned.
        /// </summary>
        private String SetHttpQueries()
        {
            String payload = String.Empty;
            try
            {
                Member_Survey set_param = new Member_Survey();

                set_param.MemberID = Helpers.Settings.GlobalMemberID;
                set_param.OutletCode = Helpers.Settings.GlobalOutletCode;

                payload = JsonConvert.SerializeObject(set_param);
            }
            catch (Exception ex)
            {
                ErrorMessageConfirm(Constants.MSG_PAYLOAD_NOT_SET + ex.Message);
            }

            return payload;
        }
        #endregion

        #region Get HTML Payload From PHP API Response
        /// <summary>
        /// A null or empty result leaves the web view's current content unchanged. Otherwise the
        /// text is shown as inline HTML.
        /// </summary>
        private void GetPayLoad(string result)
        {
            if (!String.IsNullOrEmpty(result))
            {
                APIWebView.Source = new HtmlWebViewSource
                {
                    Html = result.ToString()
                };
            }
        }
        #endregion

        #region GetMemberDetailById

        /// <summary>
        /// Returns the first entry whose MemberID equals id. When the list is empty or nothing
        /// matches, it returns a new empty mMemberDetails, so callers get an object rather than
        /// null.
        /// </summary>
        public mMemberDetails getMemberDetailsById(string id)
        {
            mMemberDetails mm = new mMemberDetails();
            if (Memberdetails.Count() > 0)
            {
                mMemberDetails _m = (from a in Memberdetails
                                     where a.MemberID == id
                                     select a).FirstOrDefault();
                if (_m != null)
                {
                    mm = _m;
                }
            }
            return mm;
        }

		#endregion

		#region Top Navigation Bar

		#region TapMenuHome [ Function ]

		void TapMenuHome_Tap(System.Object sender, System.EventArgs e)
        {
            // These casts expect the application resources to hold a bool under GLOBAL_GOTEXPIRED
            // and a string under FLUXID.
            bool gotExp = (bool)App.Current.Resources["GLOBAL_GOTEXPIRED"];
            String gotFlux = (String)App.Current.Resources["FLUXID"];

            // An expired session or a FLUXID of "exit" leads to the close-application
            // confirmation. Otherwise a new WelcomePage goes to
            // PageService.PsPopNavigationModalAsync.
            if (gotExp || (gotFlux == "exit"))
            {
                ProceedConnection(Constants.MSG_APPLICATION_CLOSE, Constants.MSG_CLOSE_RUNNING_APP, Constants.CONFIRM_CLOSE_APP, Constants.EXIT_APP);
            }
            else
            {
                WelcomePage GoWelcomePage = new WelcomePage();
                PageService.PsPopNavigationModalAsync(GoWelcomePage);
            }
        }

        #endregion

		#region LblJoinNow_Tapped

		void LblJoinNow_Tapped(System.Object sender, System.EventArgs e)
		{
		}

		#endregion

		#region LblCallNow_Tapped

		void LblCallNow_Tapped(System.Object sender, System.EventArgs e)
		{
		}

		#endregion

		#region LblEmailUs_Tapped

		void LblEmailUs_Tapped(System.Object sender, System.EventArgs e)
		{
		}

		#endregion

		#endregion

		#endregion
    }
}
