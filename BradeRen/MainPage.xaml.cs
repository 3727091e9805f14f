/*
 * Shows the details of a notification passed to the constructor, or falls back to showing the
 * stored Firebase token when no message ID is given. Its button handlers try a member login
 * through ApiService and report each failure in an alert, post a push message for one device token
 * to the FCM HTTP endpoint, and open another page. The constructor builds the XAML controls before
 * it fills the labels.
 */
using BradeRen.Models;
using BradeRen.Pages;
using BradeRen.Services;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BradeRen
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// ApiService instance
        /// </summary>
        private readonly ApiService apiSerivce = new ApiService();

        
        /// <summary>
        /// MainPage Constructor
        /// </summary>
        /// <param name="message"></param>
        public MainPage(string title,string message,string UserCardID, string MessageID)
        {
            // Creates the labels declared in XAML; the Lbl fields are null until this runs, so it
            // must come before the assignments below.
            InitializeComponent();

            // Only MessageID decides which branch runs, so ("Hi", "Body", "C1", "") shows "NO
            // Data" even though a title and message were supplied.
            if (!string.IsNullOrEmpty(MessageID))
            {
                LblTitle.Text = title;
                LblMsg.Text = message;
                LblCardID.Text = UserCardID;
                LblMessageID.Text = MessageID;
            }
            else
            {
                LblTitle.Text = "NO Data";
                LblMsg.Text = "NO Data";
                LblCardID.Text = "NO Data";
                LblMessageID.Text = "NO Data";
                // Returns "" when nothing has been stored under "FirebaseToken".
                string getFCM_Token = Preferences.Get("FirebaseToken", ""); //DeviceID
                if (!string.IsNullOrEmpty(getFCM_Token))
                {
                    // A stored token replaces the message label so it can be read on screen, while
                    // the other three labels keep "NO Data".
                    LblMsg.Text = getFCM_Token;
                }
            }
        }

        private void BtnLogin_Clicked(object sender, EventArgs e)
        {
            // Not awaited, so the handler returns before the login finishes; all errors are caught
            // inside GetHomePageData.
            GetHomePageData();
        }
        /// <summary>
        /// Validates a test member login and shows an alert on failure
        /// </summary>
        private async void GetHomePageData()
        {
            try
            {
                MemberLogInPara memberLogIn = new MemberLogInPara
                {
                    VCharMobile = "9000000000",
                    VCharPassword = "YOUR_PASSWORD",
                    VCharDeviceID = "D123456",
                    VCharDeviceOS = "WIN",
                     VCharUserType= "M",
                     VCharFirebaseTokenID="DONT HAVE",
                      VChargeolatitude= "0",
                  VChargeolongitude = "0",
                  VCharAppCode = "BradeRen",
                    VCharPhoneModelName = "PC"
                };


                // Three checks follow in order: a null response, a status other than 200, then a
                // null ReturnObject. Each shows its own alert and stops, and a response that
                // passes all three leads to no further action here.
                MemberLogIn memberLoginResponse = await apiSerivce.ValidateMemberLogin(memberLogIn);

                if (memberLoginResponse == null)
                {
                    await DisplayAlert("Oops!", $"Connection Failed", "Close");
                    return;
                }
                // The comparison is with exactly 200, so any other code, including other 2xx
                // values, shows the server's ErrorMessage.
                if (memberLoginResponse.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", memberLoginResponse.ErrorMessage, "Close");
                    return;
                }
                if (memberLoginResponse.ReturnObject == null)
                {
                    await DisplayAlert("Oops!", $"No Records Found", "Close");
                    return;
                }

            }
            catch (ArgumentNullException)
            {
                // ArgumentNullException and every other exception end in the same "Connection
                // Failed" alert.
                await DisplayAlert("Oops!", "Connection Failed", "Close");
            }
            catch (Exception)
            {
                await DisplayAlert("Oops!", "Connection Failed", "Close");
            }
        }

        /// <summary>
        /// iOS FCm Token Button Conentvalue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnSendiOSFCM_Clicked(object sender, EventArgs e)
        {
            string FCMTockenValue = "YOUR_DEVICE_FCM_TOKEN";

            bool resp = await BradeRenSendNotification(FCMTockenValue);
        }

        public async System.Threading.Tasks.Task<bool> BradeRenSendNotification(string FCMTockenValue)
        {
            try
            {
                string serverKey = "YOUR_FCM_SERVER_KEY";
                // This device's own stored token is placed in the data block, while the recipient
                // comes from the parameter in registration_ids.
                string deviceId = Preferences.Get("FirebaseToken", "");

                // The notification block holds the displayed text, the data block holds custom
                // key-value pairs for the receiving app, and registration_ids lists the target
                // tokens, here exactly one.
                var data = new
                {
                    notification = new
                    {
                        body = "Hello",
                        title = "firebase",
                        badge = "high",
                        sound = "default"
                    },
                    data = new
                    {
                        message = "Hello Show Img",
                        token = deviceId,
                        username = "icon",
                        BadgeCount = "0",
                        MessageID = "104001036",
                        imgUrl = "http://images.example/hostdoc/product-card/104/BN1.jpg"
                    },
                    registration_ids = new string[]
                    {
                        FCMTockenValue
                    }
                };

                var dataBady = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                var httpClient = new HttpClient();
                // The header takes the form "key=" followed by the server key, as the legacy FCM
                // send endpoint expects.
                var authorizationKey = string.Format("key={0}", serverKey);
                httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", authorizationKey);

                var contentdata = new StringContent(dataBady);

                // StringContent defaults to text/plain, so the JSON media type is set explicitly.
                contentdata.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                var url = "https://fcm.googleapis.com/fcm/send";

                HttpResponseMessage result = await httpClient.PostAsync(url, contentdata).ConfigureAwait(false);
                result.Content.ReadAsStringAsync();
                // True means only a 2xx HTTP status; the response body is not inspected.
                if (result.IsSuccessStatusCode)
                {
                    return true;
                }
                return false;
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                // A cancelled or timed-out request and any other exception both return false, so
                // callers cannot tell the causes apart.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void BtnDisplayScreen_Clicked(object sender, EventArgs e)
        {
           // PushAsync needs this page to be hosted in a NavigationPage.
           Navigation.PushAsync(new TestAppInfoPage());
        }
    }
}
