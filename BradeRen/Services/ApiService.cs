/*
 * Wraps the app's backend calls as one async method per endpoint: each builds a request object,
 * serializes it to JSON with Json.NET, POSTs it to Constants.BaseIPURL plus a fixed "api/..."
 * path, and deserializes the reply body into a matching model type. Control always follows the
 * same path: create client, POST, read body as a string, deserialize, return. Almost every method
 * turns any thrown exception into a null result, so callers must null-check before reading fields.
 * GetToken is the exception to that pattern: it sends a form-encoded password grant and lets
 * failures propagate. No state is kept between calls.
 */
using System;
using System.Text;
using BradeRen.Models;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace BradeRen.Services
{
	/// <summary>
	/// The class has no fields, so calls share nothing and may run in any order or concurrently;
	/// any sequencing, such as sending an OTP before validating it, is up to the caller.
	/// </summary>
	public class ApiService
	{
		/// <summary>
		/// Unlike most methods here, this one takes plain strings and fills the request model
		/// itself, so the caller needs no model instance.
		/// </summary>
		public async Task<MemberLoginMaster> GetMemberLoginMaster(string deviceID, string deviceOS, string appCode)
		{
			try
			{
				// A fresh client is created for each call, so no headers, cookies or base address
				// carry over from one request to the next.
				HttpClient client = new HttpClient();
				// The three arguments are copied into the model unchanged; a null string is
				// serialized by Json.NET as a JSON null value rather than being rejected.
				var memberLoginMasterPara = new MemberLoginMasterPara();
				memberLoginMasterPara.VCharDeviceID = deviceID;
				memberLoginMasterPara.VCharDeviceOS = deviceOS;
				memberLoginMasterPara.VCharAppCode = appCode;

				// The path is appended with no separator, so BaseIPURL must end with "/" for the
				// result to contain ".../api/MemberLoginMaster".
				string postUrl = Constants.BaseIPURL + "api/MemberLoginMaster";

				// Unless the model renames them, Json.NET uses the C# property names as JSON keys,
				// so renaming a property such as VCharDeviceID changes what the server receives.
				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(memberLoginMasterPara), Encoding.UTF8, "application/json");

				// PostAsync completes normally for any HTTP status, including 4xx and 5xx; only
				// transport failures or timeouts throw here, and those land in the catch blocks
				// below.
				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				// The body is read whatever the status code, so an error page or error JSON from
				// the server goes straight into deserialization.
				var contents = await response.Content.ReadAsStringAsync();

				// JSON that does not match the model still deserializes, leaving unmatched
				// properties at their defaults; a body that is not valid JSON throws and is turned
				// into null by the catch.
				var memberLoginMaster = JsonConvert.DeserializeObject<MemberLoginMaster>(contents);
				return memberLoginMaster;
			}
			catch (System.ArgumentNullException)
			{
				// This handler returns the same null as the general one below, so callers cannot
				// tell it apart from any other failure.
				return null;
			}
			catch (System.Exception)
			{
				// Network errors, timeouts and malformed JSON all end here, so a null result means
				// "no usable reply" without saying why.
				return null;
			}

		}

		/// <summary>
		/// The caller's model is serialized as given, with no checks here, so any required field
		/// left empty is sent as-is and judged only by the server.
		/// </summary>
		public async Task<MemberLogIn> ValidateMemberLogin(MemberLogInPara memberLogInPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberLogIn";

				// The serialized text is sent as a UTF-8 body with the JSON media type, the same
				// way in every method of this class.
				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(memberLogInPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				// The reply is returned without inspecting any status field inside it, so deciding
				// whether the login succeeded is left to the caller.
				var memberLogInData = JsonConvert.DeserializeObject<MemberLogIn>(contents);
				return memberLogInData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}

		}

		/// <summary>
		/// This is the first step of the forgot-password flow; the OTP validation and the password
		/// update are separate, unconnected posts, so anything linking the three steps must travel
		/// inside the models the caller fills.
		/// </summary>
		public async Task<MemForgotPwdSendOTP> PostForgotPWSendOTP(MemForgotPwdSendOTPPara sendOTPInPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemForgotPwdSendOTP";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(sendOTPInPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				// A null here can come either from a failed call or from a body that is literally
				// JSON null.
				var sendOTPData = JsonConvert.DeserializeObject<MemForgotPwdSendOTP>(contents);
				return sendOTPData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This call covers the second forgot-password step; it holds nothing from
		/// PostForgotPWSendOTP, so the caller must pass along any identifiers the server needs.
		/// </summary>
		public async Task<MemForgotPwdValidateOTP> PostForgotPWValidateOTP(MemForgotPwdValidateOTPPara validateOTPInPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemForgotPwdValidateOTP";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(validateOTPInPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var validateOTPData = JsonConvert.DeserializeObject<MemForgotPwdValidateOTP>(contents);
				return validateOTPData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This is the final forgot-password step; the password travels inside the JSON body built
		/// from the caller's model.
		/// </summary>
		public async Task<MemForgotPwdUpdate> PostForgotPWSetNewPW(MemForgotPwdUpdatePara pwdUpdatePara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemForgotPwdUpdate";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(pwdUpdatePara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				// A null result does not show whether the server applied the new password, because
				// a timeout or a read failure after sending also ends in null.
				var setNewPWData = JsonConvert.DeserializeObject<MemForgotPwdUpdate>(contents);
				return setNewPWData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This is the first step of sign-up; PostSingUpValidateOTP and PostSingUpNow follow, each
		/// as an independent request.
		/// </summary>
		public async Task<MemberSendOTP> PostSingUpSendOTP(MemberSendOTPPara sendOTPInPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberSendOTP";

				// The body comes from the caller's model with the class's usual JSON
				// serialization.
				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(sendOTPInPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var sendOTPData = JsonConvert.DeserializeObject<MemberSendOTP>(contents);
				return sendOTPData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This validates the sign-up OTP; because it keeps no state, nothing stops a caller from
		/// invoking it without a prior send.
		/// </summary>
		public async Task<MemberOTPValidate> PostSingUpValidateOTP(MemberOTPValidatePara validateOTPInPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberOTPValidate";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(validateOTPInPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var validateOTPData = JsonConvert.DeserializeObject<MemberOTPValidate>(contents);
				return validateOTPData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The endpoint path here is "api/UserSignUp", which does not follow the method name, so
		/// search by path when matching this call to the server.
		/// </summary>
		public async Task<SignUp> PostSingUpNow(SignUpPara signUpPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/UserSignUp";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(signUpPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				// The reply is mapped onto the SignUp model; any fields the server adds that the
				// model lacks are ignored by Json.NET.
				var signUpData = JsonConvert.DeserializeObject<SignUp>(contents);
				return signUpData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Logging out here only posts to the server; nothing held on the device is cleared by this
		/// class.
		/// </summary>
		public async Task<MemberLogOut> PostLogOut(MemberLogOutPara memberLogOutPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberLogOut";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(memberLogOutPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberLogOutData = JsonConvert.DeserializeObject<MemberLogOut>(contents);
				return memberLogOutData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The account-delete reply is read into the same model type as logout, so it exposes
		/// exactly the fields MemberLogOut declares.
		/// </summary>
		public async Task<MemberLogOut> PostAccountDelete(MemberAccountDeletePara memberAccountDeletePara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberAccountDelete";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(memberAccountDeletePara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				// Changing MemberLogOut also changes what this method can read from the delete
				// reply.
				var memberAccountDeleteData = JsonConvert.DeserializeObject<MemberLogOut>(contents);
				return memberAccountDeleteData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This method also builds its own request model, here from six strings, and forwards them
		/// without parsing or validation.
		/// </summary>
		public async Task<MemberHomePageData> GetMemberHomePageData(string deviceID, string tokenID, string userID, string geoLatitude, string geoLongitude, string strFirebaseTokenID)
		{
			try
			{
				HttpClient client = new HttpClient();
				var memberHomePageDataPara = new MemberHomePageDataPara();
				memberHomePageDataPara.VCharDeviceID = deviceID;
				memberHomePageDataPara.VCharTokenID = tokenID;
				memberHomePageDataPara.VCharUserID = userID;
				// The coordinates are sent as the exact strings given; for example "12.5" and
				// "12,5" reach the server unchanged, so any number formatting is the caller's
				// responsibility.
				memberHomePageDataPara.VChargeolatitude = geoLatitude;
				memberHomePageDataPara.VChargeolongitude = geoLongitude;
				// The Firebase token is sent with each home-page request, so the server receives
				// whatever token the caller currently holds.
				memberHomePageDataPara.VCharFirebaseTokenID = strFirebaseTokenID;

				string postUrl = Constants.BaseIPURL + "api/MemberHomePageData";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(memberHomePageDataPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberHomePageData = JsonConvert.DeserializeObject<MemberHomePageData>(contents);
				return memberHomePageData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}

		}

		/// <summary>
		/// Despite the method name, this posts to "api/UserPasswordChange" and returns the
		/// password-change model.
		/// </summary>
		public async Task<UserPasswordChange> PostUpdateProfileData(UserPasswordChangePara passwordChangePara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/UserPasswordChange";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(passwordChangePara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var userPasswordChangeData = JsonConvert.DeserializeObject<UserPasswordChange>(contents);
				return userPasswordChangeData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The endpoint returns HTML wrapped in JSON; the string is read from the deserialized
		/// model and is not fetched or rendered here.
		/// </summary>
		public async Task<MemberCardAppMenuHTMLContent> GetWebViewMenuHTMLValue(MemberCardAppMenuHTMLContentPara menuHTMLPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberCardAppMenuHTMLContent";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(menuHTMLPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var menuHTMLData = JsonConvert.DeserializeObject<MemberCardAppMenuHTMLContent>(contents);
				return menuHTMLData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Adding a card changes data on the server; a null result does not prove the card was not
		/// added, because the request may have been sent before the failure.
		/// </summary>
		public async Task<MemberAddCard> PostAddCardData(MemberAddCardPara addCardPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberAddCard";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(addCardPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var addcardData = JsonConvert.DeserializeObject<MemberAddCard>(contents);
				return addcardData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The menu comes back as a deserialized model; an unexpected shape yields default values,
		/// not an error.
		/// </summary>
		public async Task<MemberCardAppMenu> GetCardDashboardMenu(MemberCardAppMenuPara menuPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberCardAppMenu";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(menuPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var menuData = JsonConvert.DeserializeObject<MemberCardAppMenu>(contents);
				return menuData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}

		}

		/// <summary>
		/// The method name and endpoint differ slightly; the path used is
		/// "api/GetCardDiscountCode".
		/// </summary>
		public async Task<GetCardDiscountCode> GetCardDiscount(GetCardDiscountCodePara discountCodePara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/GetCardDiscountCode";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(discountCodePara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var getDiscountData = JsonConvert.DeserializeObject<GetCardDiscountCode>(contents);
				return getDiscountData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The dashboard request model is supplied by the caller and sent unchanged.
		/// </summary>
		public async Task<CardDashboard> GetCardDashboard(CardDashboardPara dashboardPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/CardDashboard";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(dashboardPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var cardDashboardData = JsonConvert.DeserializeObject<CardDashboard>(contents);
				return cardDashboardData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// A null result means the call failed, while an empty list inside a non-null result means
		/// the server returned no vouchers; callers should treat the two cases differently.
		/// </summary>
		public async Task<MemberVouchers> GetVouchersList(MemberVouchersPara vouchersListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberVouchers";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(vouchersListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var vouchersListData = JsonConvert.DeserializeObject<MemberVouchers>(contents);
				return vouchersListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The voucher is identified only by what the caller's model contains; this method adds
		/// nothing.
		/// </summary>
		public async Task<MemberViewVoucher> GetVoucherDetails(MemberViewVoucherPara voucherDetailsPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberViewVoucher";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(voucherDetailsPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var voucherDetailsData = JsonConvert.DeserializeObject<MemberViewVoucher>(contents);
				return voucherDetailsData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The parameter type MemberVouchertransferPara is spelled with a lowercase "t", unlike the
		/// return type MemberVoucherTransfer.
		/// </summary>
		public async Task<MemberVoucherTransfer> PostVoucherTransfer(MemberVouchertransferPara voucherTransferPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberVoucherTransfer";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(voucherTransferPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				// If the transfer succeeded on the server but the reply could not be read, the
				// caller still gets null, so a retry could repeat the transfer.
				var voucherTransferData = JsonConvert.DeserializeObject<MemberVoucherTransfer>(contents);
				return voucherTransferData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The POS details come back as a model the caller can use in a later redemption request.
		/// </summary>
		public async Task<FetchPOSDetails> GetPOSDetails(FetchPOSDetailsPara posDetailsPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/FetchPOSDetails";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(posDetailsPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var posDetailsData = JsonConvert.DeserializeObject<FetchPOSDetails>(contents);
				return posDetailsData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This posts a redemption; like the other state-changing calls, its null result cannot
		/// confirm whether the server acted.
		/// </summary>
		public async Task<RedemptionRequest> UpdateRedemptionRequest(RedemptionRequestPara requestPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/RedemptionRequest";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(requestPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var redemptionRequestData = JsonConvert.DeserializeObject<RedemptionRequest>(contents);
				return redemptionRequestData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This returns redeemed vouchers, a separate endpoint from GetVouchersList, so the two
		/// lists come from separate requests.
		/// </summary>
		public async Task<MemberRedeemedVouchers> GetRedemptionsList(MemberRedeemedVouchersPara vouchersListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberRedeemedVouchers";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(vouchersListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var redemptionsListData = JsonConvert.DeserializeObject<MemberRedeemedVouchers>(contents);
				return redemptionsListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// A single redemption is fetched using whatever the caller's model contains.
		/// </summary>
		public async Task<MemberViewRedemption> GetRedemptionDetails(MemberViewRedemptionPara redemptionDetailsPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberViewRedemption";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(redemptionDetailsPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var redemptionDetailsData = JsonConvert.DeserializeObject<MemberViewRedemption>(contents);
				return redemptionDetailsData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// A cancellation sent through this method is not tied to any earlier redemption call here;
		/// identifiers must come through the model.
		/// </summary>
		public async Task<MemberRedemptionCancel> UpdateRedemptionCancel(MemberRedemptionCancelPara redemptionCancelPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberRedemptionCancel";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(redemptionCancelPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var redemptionCancelData = JsonConvert.DeserializeObject<MemberRedemptionCancel>(contents);
				return redemptionCancelData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The notification list is returned as one deserialized object; any paging is whatever the
		/// request model carries.
		/// </summary>
		public async Task<MemberNotifications> GetNotificationsList(MemberNotificationsPara notificationsListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberNotifications";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(notificationsListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var notificationsListData = JsonConvert.DeserializeObject<MemberNotifications>(contents);
				return notificationsListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Whether viewing a notification changes anything on the server, such as its read state,
		/// cannot be seen from this code.
		/// </summary>
		public async Task<MemberViewNotification> GetNotificationDetails(MemberViewNotificationPara viewNotificationPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberViewNotification";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(viewNotificationPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var notificationDetailsData = JsonConvert.DeserializeObject<MemberViewNotification>(contents);
				return notificationDetailsData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Deleting a notification returns the server's reply model; null covers every failure.
		/// </summary>
		public async Task<MemberDeleteNotification> DeleteNotificationDetails(MemberDeleteNotificationPara deleteNotificationPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberDeleteNotification";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(deleteNotificationPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var deleteNotificationData = JsonConvert.DeserializeObject<MemberDeleteNotification>(contents);
				return deleteNotificationData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The transaction list uses the same post-and-deserialize path as the other list calls, so
		/// a null result means the request failed.
		/// </summary>
		public async Task<MemberTransactions> GetTransactionsList(MemberTransactionsPara transactionsListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberTransactions";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(transactionsListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var transactionsListData = JsonConvert.DeserializeObject<MemberTransactions>(contents);
				return transactionsListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The reservation history posts to "api/MemberReservationsHistory".
		/// </summary>
		public async Task<MemberReservationsHistory> GetReservationsList(MemberReservationsHistoryPara reservationsListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberReservationsHistory";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(reservationsListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var reservationsListData = JsonConvert.DeserializeObject<MemberReservationsHistory>(contents);
				return reservationsListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This is one of two lookup calls for reservations; the options and the masters come from
		/// separate endpoints.
		/// </summary>
		public async Task<MemberReservationOptions> GetReservationsOptionsList(MemberReservationOptionsPara reservationOptionsPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberReservationOptions";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(reservationOptionsPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var reservationOptionsData = JsonConvert.DeserializeObject<MemberReservationOptions>(contents);
				return reservationOptionsData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This fetches the reservation masters with a caller-built model, like the options call
		/// above.
		/// </summary>
		public async Task<MemberReservationMasters> GetReservationsMastersList(MemberReservationMastersPara reservationMastersPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberReservationMasters";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(reservationMastersPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var reservationMastersData = JsonConvert.DeserializeObject<MemberReservationMasters>(contents);
				return reservationMastersData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Booking changes server state; since no status code is checked, a rejected booking is
		/// only visible through the reply model's own fields.
		/// </summary>
		public async Task<MemberReservation> PostReservationsBooking(MemberReservationPara reservationBookingPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberReservation";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(reservationBookingPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var reservationBookingData = JsonConvert.DeserializeObject<MemberReservation>(contents);
				return reservationBookingData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The referral list reply is deserialized into MemberReferralsList.
		/// </summary>
		public async Task<MemberReferralsList> GetReferralsList(MemberReferralsListPara referralsListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberReferralsList";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(referralsListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var referralsListData = JsonConvert.DeserializeObject<MemberReferralsList>(contents);
				return referralsListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// This adds referrals through the caller's model; its null result has the same uncertain
		/// meaning as the other write calls.
		/// </summary>
		public async Task<MemberAddReferrals> PostAddReferrals(MemberAddReferralsPara addreferralsPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberAddReferrals";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(addreferralsPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberAddReferralsData = JsonConvert.DeserializeObject<MemberAddReferrals>(contents);
				return memberAddReferralsData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Offer details are fetched separately from GetOffersList, so each call needs its own
		/// request model.
		/// </summary>
		public async Task<MemberOfferDetails> GetMemberOfferDetails(MemberOfferDetailsPara memberOfferDetailsPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberOfferDetails";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(memberOfferDetailsPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberOfferDetailsData = JsonConvert.DeserializeObject<MemberOfferDetails>(contents);
				return memberOfferDetailsData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The offers list follows the same request and null-on-failure rules as the other list
		/// calls.
		/// </summary>
		public async Task<MemberOffersList> GetOffersList(MemberOffersListPara memberOffersListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberOffersList";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(memberOffersListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberOffersListData = JsonConvert.DeserializeObject<MemberOffersList>(contents);
				return memberOffersListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The parameter is spelled "surveryListPara"; the name has no effect on the request.
		/// </summary>
		public async Task<MemberSurveyList> GetSurveyList(MemberSurveyListPara surveryListPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberSurveyList";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(surveryListPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberSurveyListData = JsonConvert.DeserializeObject<MemberSurveyList>(contents);
				return memberSurveyListData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Survey details come from the "api/MemberSurveyDetails" path, using the caller's model.
		/// </summary>
		public async Task<MemberSurveyDetails> GetSurveyDetails(MemberSurveyDetailsPara surveryDetailsPara)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberSurveyDetails";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(surveryDetailsPara), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberSurveyDetailData = JsonConvert.DeserializeObject<MemberSurveyDetails>(contents);
				return memberSurveyDetailData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Submitting survey answers goes through the same path as every other call: serialize,
		/// post, read and deserialize, with null on any exception.
		/// </summary>
		public async Task<MemberSurveyUpdate> UpdateSurveyDetails(MemberSurveyUpdatePara para)
		{
			try
			{
				HttpClient client = new HttpClient();

				string postUrl = Constants.BaseIPURL + "api/MemberSurveyUpdate";

				HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(para), Encoding.UTF8, "application/json");

				HttpResponseMessage response = await client.PostAsync(postUrl, httpContent);

				var contents = await response.Content.ReadAsStringAsync();

				var memberSurveyUpdateData = JsonConvert.DeserializeObject<MemberSurveyUpdate>(contents);
				return memberSurveyUpdateData;
			}
			catch (System.ArgumentNullException)
			{
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Unlike every other method here, this one has no try/catch, so network errors, timeouts
		/// and malformed JSON surface to the caller as exceptions instead of null.
		/// </summary>
		public async Task<TokenResponse> GetToken(string email, string password)
		{
			// This call also uses a new client of its own and does not use BaseIPURL; the token
			// address is a fixed absolute URL.
			var client = new HttpClient();

			// The credentials are form-encoded, not sent as JSON: each value is escaped so
			// reserved characters survive, for example "a b@x" becomes "a%20b%40x", and a null
			// email or password is sent as an empty value.
			var content = new StringContent("grant_type=password&username=" + Uri.EscapeDataString(email ?? "") + "&password=" + Uri.EscapeDataString(password ?? ""), Encoding.UTF8, "application/x-www-form-urlencoded");

			// The form body carries the grant type, username and password as three fields joined
			// with "&".
			HttpResponseMessage response = await client.PostAsync("https://token.example/Token", content);

			// As in the other methods, the body is read whatever the status code, so a rejected
			// login returns the server's error JSON here.
			var contents = await response.Content.ReadAsStringAsync();

			// An error body that is valid JSON deserializes into a TokenResponse whose token
			// fields stay at their defaults, so callers must check those fields rather than only
			// checking for null.
			var tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(contents);
			return tokenResponse;

		}
	}
}
