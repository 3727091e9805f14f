// Stand-in for the loyalty backend (https://loyaltyapi.example/api/<Endpoint>), which cannot be had here:
// an ASP.NET Core minimal API answering every POST /api/<Endpoint> that the app's ApiService calls.
// Requests and answers are the app's own model classes (BradeRen.Models), read and written with
// Newtonsoft.Json as the app does; every answer is computed from the Store (seeded from seed.json) and
// the request. A refusal carries a non-200 StatusCode (also the HTTP status) and the ErrorMessage the app shows.
//   process:    dotnet run --project stubs/LoyaltyApi -- --urls http://127.0.0.1:5080 [--seed path/seed.json]
//   in-process: var app = LoyaltyApi.Server.Start("http://127.0.0.1:5080"); ... Store.Current ...; app.StopAsync()
using System.Globalization;
using System.Xml.Linq;
using BradeRen.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace LoyaltyApi;

/// <summary>
/// Each endpoint is registered through Post, which reads the whole request body and deserializes it
/// into the request model; an empty body or a JSON null gives a new instance instead. Post then
/// runs the handler while holding a lock on the shared Store, and writes the answer's StatusCode as
/// the HTTP status and the answer itself as JSON holding only writable properties. An ApiError,
/// which Require and the helpers throw, is turned into an answer by Refuse, which sets StatusCode
/// and ErrorMessage by reflection; malformed JSON becomes a 400 refusal the same way. Handlers
/// change the Store in place, so sessions, OTPs, sign-up requests, vouchers, redemptions and
/// surveys carry their state from one call to the next. Because of that, some calls must come in
/// order: the forgot-password update needs a reset marked verified by the OTP validation, and
/// sign-up needs a mobile verified by MemberOTPValidate.
/// </summary>
public static class Server
{
    public static void Main(string[] args)
    {
        var app = Build(args, null);
        app.Start();
        Console.WriteLine("LoyaltyApi stand-in listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
    }

    /// <summary>Starts the server on <paramref name="url"/> with a fresh state from the seed; Store.Current is that state.</summary>
    public static WebApplication Start(string url, string seedPath = null)
    {
        var app = Build(new[] { "--urls", url }, seedPath);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static WebApplication Build(string[] args, string seedPath)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var store = Store.Load(seedPath ?? builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        builder.Services.AddSingleton(store);
        Store.Current = store;
        var app = builder.Build();
        Map(app, store);
        return app;
    }

    // Only the properties the app can read back (the models' computed Color/FontAttributes getters stay out).
    static readonly JsonSerializerSettings Json = new() { ContractResolver = new WritableOnly() };

    class WritableOnly : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms) =>
            base.CreateProperties(type, ms).Where(p => p.Writable).ToList();
    }

    static void Post<TPara, TResult>(WebApplication app, Store store, string endpoint, Func<TPara, TResult> handler)
        where TPara : new() where TResult : new()
    {
        app.MapPost("/api/" + endpoint, async (HttpContext ctx) =>
        {
            var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            TResult result;
            try
            {
                var para = (string.IsNullOrWhiteSpace(body) ? default : JsonConvert.DeserializeObject<TPara>(body)) ?? new TPara();
                lock (store) result = handler(para);
            }
            catch (ApiError e) { result = Refuse<TResult>(e.Code, e.Message); }
            catch (JsonException) { result = Refuse<TResult>(400, "Invalid request"); }
            ctx.Response.StatusCode = (int)typeof(TResult).GetProperty("StatusCode").GetValue(result);
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(JsonConvert.SerializeObject(result, Json));
        });
    }

    static T Refuse<T>(int code, string message) where T : new()
    {
        var r = new T();
        typeof(T).GetProperty("StatusCode").SetValue(r, code);
        typeof(T).GetProperty("ErrorMessage").SetValue(r, message);
        return r;
    }

    /// <summary>Fills the session fields that the answer objects share (those it has) and returns it.</summary>
    static T Head<T>(Session s, string screenTitle, T o)
    {
        void Set(string name, object value) => typeof(T).GetProperty(name)?.SetValue(o, value);
        Set("TokenID", s.TokenID); Set("UserID", s.Member.UserID); Set("FirstName", s.Member.FirstName);
        Set("LastName", s.Member.LastName); Set("UserPhotoURL", s.Member.PhotoURL ?? ""); Set("ScreenTitle", screenTitle);
        return o;
    }

    static List<T> L<T>(T item) => new() { item };

    static void Require(bool ok, string message, int code = 400)
    {
        if (!ok) throw new ApiError(code, message);
    }

    static bool IsMobile(string s) => s != null && s.Length == 10 && s.All(char.IsDigit);

    static void Map(WebApplication app, Store db)
    {
        // ---------- login, sessions, home ----------
        Post(app, db, "MemberLoginMaster", (MemberLoginMasterPara p) =>
            new MemberLoginMaster { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(db.LoginMaster) });

        Post(app, db, "MemberLogIn", (MemberLogInPara p) =>
        {
            var m = db.MemberByMobile(p.VCharMobile);
            Require(m != null, "Mobile number is not registered, please sign up", 401);
            Require(m.Password == p.VCharPassword, "Invalid mobile number or password", 401);
            if (!string.IsNullOrEmpty(p.VCharFirebaseTokenID)) m.FirebaseTokenID = p.VCharFirebaseTokenID;
            var s = new Session(db.NewToken(m.UserID), m);
            var cards = db.CardsOf(m);
            return new MemberLogIn { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "HOME", new MemberLogInReturnObject
            {
                TotalNewMessages = cards.Sum(db.NewMessages).ToString(), UserEmail = m.Email, UserMobileNumber = m.Mobile,
                MemberCards = MemberCardsOrNull(db, cards), AppVersion = L(db.AppVersion), OffersList = HomeOffers(db, cards)
            })) };
        });

        Post(app, db, "MemberHomePageData", (MemberHomePageDataPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            if (!string.IsNullOrEmpty(p.VCharFirebaseTokenID)) s.Member.FirebaseTokenID = p.VCharFirebaseTokenID;
            var cards = db.CardsOf(s.Member);
            var cardIds = cards.Select(c => c.UserCardID).ToHashSet();
            return new MemberHomePageData { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "HOME", new MemberHomePageDataReturnObject
            {
                TotalNewMessages = cards.Sum(db.NewMessages).ToString(),
                TotalOpenSurveys = db.Surveys.Count(v => cardIds.Contains(v.UserCardID) && v.Status == "Open").ToString(),
                UserEmail = s.Member.Email, UserMobileNumber = s.Member.Mobile, WelcomeNoteURL = db.WelcomeNoteURL,
                MemberCards = MemberCardsOrNull(db, cards),
                AppVersion = L(db.AppVersion), OffersList = HomeOffers(db, cards)
            })) };
        });

        Post(app, db, "MemberLogOut", (MemberLogOutPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            db.Sessions.Remove(s.TokenID);
            return new MemberLogOut { StatusCode = 200, ErrorMessage = "Logged out successfully" };
        });

        Post(app, db, "MemberAccountDelete", (MemberAccountDeletePara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            db.Members.Remove(s.Member);
            foreach (var token in db.Sessions.Where(kv => kv.Value == s.Member.UserID).Select(kv => kv.Key).ToList())
                db.Sessions.Remove(token);
            return new MemberLogOut { StatusCode = 200, ErrorMessage = "Your account has been deleted" };
        });

        Post(app, db, "UserPasswordChange", (UserPasswordChangePara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            Require(s.Member.Password == p.VCharOldPassword, "Old password is incorrect");
            Require(!string.IsNullOrEmpty(p.VCharNewPassword), "Enter the new password");
            s.Member.Password = p.VCharNewPassword;
            db.Sessions.Remove(s.TokenID);
            return new UserPasswordChange { StatusCode = 200, ErrorMessage = "Password changed successfully",
                ReturnObject = L(new UserPasswordChangeReturnObject { TokenID = db.NewToken(s.Member.UserID) }) };
        });

        // ---------- forgot password ----------
        Post(app, db, "MemForgotPwdSendOTP", (MemForgotPwdSendOTPPara p) =>
        {
            var m = db.MemberByMobile(p.VCharMobileNumber);
            Require(m != null, "Mobile number is not registered");
            var resetToken = "FP" + Guid.NewGuid().ToString("N").ToUpperInvariant();
            db.PasswordResets[resetToken] = new PasswordReset { UserID = m.UserID, Mobile = m.Mobile };
            db.SendOtp(m.Mobile);
            return new MemForgotPwdSendOTP { StatusCode = 200, ErrorMessage = "OTP sent to your mobile",
                ReturnObject = L(new MemForgotPwdSendOTPReturnObject { TokenID = resetToken, UserID = m.UserID }) };
        });

        Post(app, db, "MemForgotPwdValidateOTP", (MemForgotPwdValidateOTPPara p) =>
        {
            Require(p.VCharTokenID != null && db.PasswordResets.TryGetValue(p.VCharTokenID, out var reset) && reset.UserID == p.VCharUserID,
                "Your request has expired, please try again", 401);
            var r = db.PasswordResets[p.VCharTokenID];
            Require(db.OtpFor(r.Mobile) != null && db.OtpFor(r.Mobile) == (p.VCharOTP ?? "").Trim(), "Invalid OTP, please check the code sent to your mobile");
            r.Verified = true;
            db.LastOtp.Remove(r.Mobile);
            return new MemForgotPwdValidateOTP { StatusCode = 200, ErrorMessage = "OTP verified",
                ReturnObject = L(new MemForgotPwdValidateOTPReturnObject { TokenID = p.VCharTokenID, UserID = r.UserID }) };
        });

        Post(app, db, "MemForgotPwdUpdate", (MemForgotPwdUpdatePara p) =>
        {
            Require(p.VCharTokenID != null && db.PasswordResets.TryGetValue(p.VCharTokenID, out var reset) && reset.UserID == p.VCharUserID && reset.Verified,
                "Your request has expired, please try again", 401);
            Require(!string.IsNullOrEmpty(p.VCharPassword), "Enter the new password");
            var m = db.Members.FirstOrDefault(x => x.UserID == p.VCharUserID);
            Require(m != null, "Mobile number is not registered");
            m.Password = p.VCharPassword;
            db.PasswordResets.Remove(p.VCharTokenID);
            foreach (var token in db.Sessions.Where(kv => kv.Value == m.UserID).Select(kv => kv.Key).ToList())
                db.Sessions.Remove(token);
            return new MemForgotPwdUpdate { StatusCode = 200, ErrorMessage = "Your password has been changed, please login with the new password",
                ReturnObject = L(new MemForgotPwdUpdateReturnObject { TokenID = p.VCharTokenID, UserID = m.UserID }) };
        });

        // ---------- sign up ----------
        Post(app, db, "MemberSendOTP", (MemberSendOTPPara p) =>
        {
            var mobile = (p.VCharMobileNumber ?? "").Trim();
            Require(IsMobile(mobile), "Enter a valid mobile number");
            Require(db.MemberByMobile(mobile) == null, "This mobile number is already registered, please login");
            var id = db.NextNumber("MN");
            db.SignUpRequests[mobile] = id;
            db.SendOtp(mobile);
            return new MemberSendOTP { StatusCode = 200, ErrorMessage = "OTP sent to your mobile",
                ReturnObject = L(new MemberSendOTPReturnObject { MobileNumberID = id }) };
        });

        Post(app, db, "MemberOTPValidate", (MemberOTPValidatePara p) =>
        {
            var mobile = (p.VCharMobileNumber ?? "").Trim();
            Require(db.SignUpRequests.TryGetValue(mobile, out var id) && id == p.VCharMobileNumberID, "Your request has expired, please try again");
            Require(db.OtpFor(mobile) != null && db.OtpFor(mobile) == (p.VCharOTP ?? "").Trim(), "Invalid OTP, please check the code sent to your mobile");
            db.VerifiedMobiles.Add(mobile);
            db.LastOtp.Remove(mobile);
            return new MemberOTPValidate { StatusCode = 200, ErrorMessage = "OTP verified",
                ReturnObject = L(new MemberOTPValidateReturnObject { MobileNumberID = id }) };
        });

        Post(app, db, "UserSignUp", (SignUpPara p) =>
        {
            var mobile = (p.VCharMobile ?? "").Trim();
            Require(db.MemberByMobile(mobile) == null, "This mobile number is already registered, please login");
            Require(db.VerifiedMobiles.Contains(mobile), "Please verify your mobile number first");
            Require(!string.IsNullOrWhiteSpace(p.VCharFirstname) && !string.IsNullOrEmpty(p.VCharPassword), "Enter Correct Data");
            var m = new Member { UserID = db.NextNumber(""), Mobile = mobile, Password = p.VCharPassword, FirstName = p.VCharFirstname.Trim(),
                LastName = (p.VCharLastname ?? "").Trim(), Email = (p.VCharEmail ?? "").Trim(), PhotoURL = "", FirebaseTokenID = p.VCharFirebaseTokenID };
            db.Members.Add(m);
            db.VerifiedMobiles.Remove(mobile);
            db.SignUpRequests.Remove(mobile);
            return new SignUp { StatusCode = 200, ErrorMessage = "Welcome! Your account has been created",
                ReturnObject = L(new SignUpReturnObject { TokenID = db.NewToken(m.UserID), UserID = m.UserID }) };
        });

        // ---------- cards, dashboard, menu ----------
        Post(app, db, "MemberAddCard", (MemberAddCardPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.Cards.FirstOrDefault(c => c.CardNo == (p.VCharCardNo ?? "").Trim());
            Require(card != null, "Card number not found");
            Require(card.UserID != s.Member.UserID, "This card is already added to your account");
            Require(card.UserID == null, "This card is already registered with another member");
            Require(card.ActivationCode == (p.VCharMobileAccessCode ?? "").Trim(), "Invalid activation code");
            card.UserID = s.Member.UserID;
            card.NameOnCard = s.Member.FullName;
            card.MemberSince = DateTime.Today;
            if (!string.IsNullOrWhiteSpace(p.VCharCardShortFirstName)) card.CardShortName = p.VCharCardShortFirstName.Trim();
            var cards = db.CardsOf(s.Member);
            return new MemberAddCard { StatusCode = 200, ErrorMessage = "Card added successfully", ReturnObject = L(Head(s, "HOME", new MemberAddCardReturnObject
            {
                TotalNewMessages = cards.Sum(db.NewMessages).ToString(),
                MemberCards = cards.Select(db.ToMemberCards).ToList(), OffersList = HomeOffers(db, cards)
            })) };
        });

        Post(app, db, "CardDashboard", (CardDashboardPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var txns = db.Transactions.Where(t => t.UserCardID == card.UserCardID).ToList();
            return new CardDashboard { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, card.CardShortName, new CardDashboardReturnObject
            {
                MemberSince = card.MemberSince.HasValue ? Store.Day(card.MemberSince.Value) : "",
                TotalVisits = txns.Count.ToString(), TotalSpends = Store.Money(txns.Sum(t => t.BillAmount)),
                TotalDiscounts = Store.Money(txns.Sum(t => t.BillDiscount)),
                PrgRunByImgOpenURL = card.PrgRunByImgOpenURL, HelpdeskNumber = card.HelpdeskNumber,
                MenuHotelURL = "", MenuOutletsURL = "", MenuSpecialOffersURL = "", MenuAboutUsURL = "", MenuPrivacyPolicyURL = "", MenuTnCURL = "", MenuContactUsURL = "",
                MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card)
            })) };
        });

        Post(app, db, "GetCardDiscountCode", (GetCardDiscountCodePara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new GetCardDiscountCode { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "", new GetCardDiscountCodeReturnObject
                { UserCardID = card.UserCardID, CardDiscountCode = card.DiscountCode, CardNumber = card.CardNo })) };
        });

        Post(app, db, "MemberCardAppMenu", (MemberCardAppMenuPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberCardAppMenu { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, card.CardShortName, new MemberCardAppMenuReturnObject
                { MenuItems = db.CardMenu.ToList() })) };
        });

        Post(app, db, "MemberCardAppMenuHTMLContent", (MemberCardAppMenuHTMLContentPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            if (p.VCharUserCardID != "0") db.CardOf(s, p.VCharUserCardID);       // "0": content for no card (HELP)
            Require(p.VCharMenuValue != null && db.HtmlContents.ContainsKey(p.VCharMenuValue), "Content not found", 404);
            var title = db.CardMenu.FirstOrDefault(x => x.MenuValue == p.VCharMenuValue)?.MenuName ?? p.VCharMenuValue;
            return new MemberCardAppMenuHTMLContent { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, title, new MemberCardAppMenuHTMLContentReturnObject
                { PageHTMLContent = db.HtmlContents[p.VCharMenuValue] })) };
        });

        // ---------- vouchers ----------
        Post(app, db, "MemberVouchers", (MemberVouchersPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberVouchers { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "MY VOUCHERS", new MemberVouchersReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card),
                Vouchers = ListedVouchers(db, card).Select(v => new MemberVouchersList { VoucherNumber = v.VoucherNumber, VoucherValidTill = Store.Day(v.ValidTill),
                    VoucherStatus = v.Status, VoucherImgURL = v.ImgURL, MaxDiscount = v.MaxDiscount, VoucherTypeTag = v.TypeTag }).ToList()
            })) };
        });

        Post(app, db, "MemberViewVoucher", (MemberViewVoucherPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var list = ListedVouchers(db, card);
            var i = list.FindIndex(v => v.VoucherNumber == p.VCharVoucherNumber);
            Require(i >= 0, "Voucher not found", 404);
            var v = list[i];
            return new MemberViewVoucher { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "VOUCHER DETAILS", new MemberViewVoucherReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)),
                VoucherDetails = L(new MemberViewVouchersList
                {
                    VoucherNumber = v.VoucherNumber, VoucherValidTill = Store.Day(v.ValidTill), VoucherStatus = v.Status, VoucherOPT = "",
                    VoucherImgURL = v.ImgURL, MaxDiscount = v.MaxDiscount, VoucherTypeTag = v.TypeTag, VoucherQRCode = v.QRCode ?? v.VoucherNumber,
                    VoucherTChtml = v.TChtml, Istransferable = v.Transferable ? "True" : "False",
                    PreviousVoucherNumber = i > 0 ? list[i - 1].VoucherNumber : "", NextVoucherNumber = i < list.Count - 1 ? list[i + 1].VoucherNumber : ""
                })
            })) };
        });

        Post(app, db, "MemberVoucherTransfer", (MemberVouchertransferPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var v = db.Vouchers.FirstOrDefault(x => x.UserCardID == card.UserCardID && x.VoucherNumber == p.VCharVoucherNumber);
            Require(v != null, "Voucher not found", 404);
            Require(v.Status == "Active", "Only an active voucher can be transferred");
            Require(v.Transferable, "This voucher is not transferable");
            Require(!string.IsNullOrWhiteSpace(p.VCharGuestName), "Enter the guest's name");
            Require(IsMobile((p.VCharGuestMobileNo ?? "").Trim()), "Enter the guest's 10 digit mobile number");
            Require(p.VCharGuestMobileNo.Trim() != s.Member.Mobile, "You cannot transfer a voucher to yourself");
            v.Status = "Transferred";
            v.TransferNo = db.NextNumber("VT");
            v.GuestName = p.VCharGuestName.Trim();
            v.GuestMobile = p.VCharGuestMobileNo.Trim();
            v.UserCardID = null;                                             // it leaves the card
            Console.WriteLine($"SMS to {v.GuestMobile}: {s.Member.FullName} has sent you voucher {v.VoucherNumber} ({v.VoucherName})");
            return new MemberVoucherTransfer { StatusCode = 200, ErrorMessage = $"Voucher {v.VoucherNumber} transferred to {v.GuestName} (Transfer No. {v.TransferNo})" };
        });

        Post(app, db, "FetchPOSDetails", (FetchPOSDetailsPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var o = db.OutletByCode(p.VCharOutletCode);
            Require(o != null, "Invalid outlet code", 404);
            return new FetchPOSDetails { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "REDEEM VOUCHER", new FetchPOSDetailsReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)),
                POSDetail = L(new POSDetails { OutletID = o.OutletID, OutletName = o.OutletName, OutletAddress = o.OutletAddress, OutletCity = o.OutletCity })
            })) };
        });

        Post(app, db, "RedemptionRequest", (RedemptionRequestPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var v = db.Vouchers.FirstOrDefault(x => x.UserCardID == card.UserCardID && x.VoucherNumber == p.VCharVoucherNumber);
            Require(v != null, "Voucher not found", 404);
            Require(v.Status == "Active", "This voucher is not active");
            var o = db.OutletByCode(p.VCharOutletCode);
            Require(o != null, "Invalid outlet code");
            Require(!string.IsNullOrWhiteSpace(p.VCharOutletBillNumber), "Enter the bill number");
            Require(decimal.TryParse(p.VCharOutletBillAmount, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) && amount > 0, "Enter the bill amount");
            Require(int.TryParse(p.VCharOutletPax, out var pax) && pax > 0, "Enter the number of guests");
            var r = new Redemption
            {
                RedemptionNumber = db.NextNumber("RD"), UserCardID = card.UserCardID, VoucherNumber = v.VoucherNumber, Status = "Requested",
                RequestDateTime = DateTime.Now, OTP = Random.Shared.Next(100000, 1000000).ToString(), OutletCode = o.OutletCode,
                BillNumber = p.VCharOutletBillNumber.Trim(), BillAmount = amount, Pax = pax, Remarks = p.VCharOutletRemarks ?? ""
            };
            db.Redemptions.Add(r);
            v.Status = "Redeemed";
            Console.WriteLine($"Redemption {r.RedemptionNumber} OTP {r.OTP} (sent to {s.Member.Mobile})");
            return new RedemptionRequest { StatusCode = 200, ErrorMessage = $"Redemption No. {r.RedemptionNumber} created at {o.OutletName}. Show OTP {r.OTP} at the outlet." };
        });

        // ---------- redemptions ----------
        Post(app, db, "MemberRedeemedVouchers", (MemberRedeemedVouchersPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberRedeemedVouchers { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "MY REDEMPTIONS", new MemberRedeemedVouchersReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card),
                Redemptions = db.Redemptions.Where(r => r.UserCardID == card.UserCardID).OrderByDescending(r => r.RequestDateTime).Select(r =>
                {
                    var v = db.Vouchers.FirstOrDefault(x => x.VoucherNumber == r.VoucherNumber) ?? new Voucher();
                    return new MemberRedemptionList { VoucherNumber = r.VoucherNumber, VoucherStatus = v.Status, VoucherExpiry = Store.Day(v.ValidTill),
                        VoucherImgURL = v.ImgURL, MaxDiscount = v.MaxDiscount, VoucherTypeTag = v.TypeTag, RedeemedDate = Store.DayTime(r.RequestDateTime),
                        RedemptionNumber = r.RedemptionNumber, RedemptionStatus = r.Status };
                }).ToList()
            })) };
        });

        Post(app, db, "MemberViewRedemption", (MemberViewRedemptionPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var r = db.Redemptions.FirstOrDefault(x => x.UserCardID == card.UserCardID && x.RedemptionNumber == p.VCharRedemptionNumber);
            Require(r != null, "Redemption not found", 404);
            var v = db.Vouchers.FirstOrDefault(x => x.VoucherNumber == r.VoucherNumber) ?? new Voucher();
            var o = db.OutletByCode(r.OutletCode) ?? new Outlet();
            return new MemberViewRedemption { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "REDEMPTION DETAILS", new MemberViewRedemptionReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)),
                Voucher = L(new MemberViewVoucherList { VoucherNumber = v.VoucherNumber, VoucherName = v.VoucherName, VoucherExpiry = Store.Day(v.ValidTill),
                    VoucherImgURL = v.ImgURL, MaxDiscount = v.MaxDiscount, VoucherTChtml = v.TChtml, VoucherTypeTag = v.TypeTag }),
                Redemption = L(new MemberViewRedemptionList
                {
                    RedemptionNumber = r.RedemptionNumber, RedemptionStatus = r.Status, RequestDateTime = Store.DayTime(r.RequestDateTime),
                    RedemptionOTP = r.Status == "Used" ? "" : r.OTP, OutletCode = o.OutletCode, OutletName = o.OutletName, OutletAddress = o.OutletAddress,
                    OutletCity = o.OutletCity, OutletBillNumber = r.BillNumber, OutletBillAmount = Store.Money(r.BillAmount),
                    OutletBillDiscount = Store.Money(r.BillDiscount), OutletPax = r.Pax.ToString(), OutletRemarks = r.Remarks,
                    TransactionHTML = $"<table><tr><td>Outlet</td><td>{o.OutletName}</td></tr><tr><td>Bill No.</td><td>{r.BillNumber}</td></tr>"
                        + $"<tr><td>Bill Amount</td><td>{Store.Money(r.BillAmount)}</td></tr><tr><td>Discount</td><td>{Store.Money(r.BillDiscount)}</td></tr>"
                        + $"<tr><td>Pax</td><td>{r.Pax}</td></tr><tr><td>Status</td><td>{r.Status}</td></tr></table>",
                    VoucherTransferNo = v.TransferNo ?? "", GuestName = v.GuestName ?? "", GuestMobileNo = v.GuestMobile ?? ""
                })
            })) };
        });

        Post(app, db, "MemberRedemptionCancel", (MemberRedemptionCancelPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var r = db.Redemptions.FirstOrDefault(x => x.UserCardID == card.UserCardID && x.RedemptionNumber == p.VCharRedemptionNumber);
            Require(r != null, "Redemption not found", 404);
            Require(r.Status != "Used", "This redemption has been used and cannot be cancelled");
            Require(r.Status != "Cancelled", "This redemption is already cancelled");
            r.Status = "Cancelled";
            var v = db.Vouchers.FirstOrDefault(x => x.VoucherNumber == r.VoucherNumber);
            if (v != null) v.Status = "Active";
            return new MemberRedemptionCancel { StatusCode = 200, ErrorMessage = "Voucher Redemption Cancelled", ReturnObject = L(new MemberRedemptionCancelReturnObject()) };
        });

        // ---------- notifications ----------
        Post(app, db, "MemberNotifications", (MemberNotificationsPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberNotifications { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "NOTIFICATIONS", new MemberNotificationsReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card),
                Notifications = Messages(db, card).Select(n => new MemberNotificationsList { MessageID = n.MessageID, MessageTitle = n.Title,
                    MessageDate = Store.DayTime(n.Date), IsMessageRead = n.IsRead ? "True" : "False" }).ToList()
            })) };
        });

        Post(app, db, "MemberViewNotification", (MemberViewNotificationPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            // a push message may come without its card: look for the message among the member's cards
            var card = string.IsNullOrEmpty(p.VCharUserCardID)
                ? db.CardsOf(s.Member).FirstOrDefault(c => db.Notifications.Any(n => n.UserCardID == c.UserCardID && n.MessageID == p.VCharMessageID))
                : db.CardOf(s, p.VCharUserCardID);
            Require(card != null, "Message not found", 404);
            var list = Messages(db, card);
            var i = list.FindIndex(n => n.MessageID == p.VCharMessageID);
            Require(i >= 0, "Message not found", 404);
            var msg = list[i];
            msg.IsRead = true;
            return new MemberViewNotification { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "NOTIFICATION", new MemberViewNotificationReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)),
                Notifications = L(new MemberViewNotificationList
                {
                    MessageID = msg.MessageID, MessageTitle = msg.Title, MessageDate = Store.DayTime(msg.Date), IsMessageRead = "True", MessageText = msg.Text,
                    PreviousMessageID = i > 0 ? list[i - 1].MessageID : "", NextMessageID = i < list.Count - 1 ? list[i + 1].MessageID : ""
                })
            })) };
        });

        Post(app, db, "MemberDeleteNotification", (MemberDeleteNotificationPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var list = Messages(db, card);
            var i = list.FindIndex(n => n.MessageID == p.VCharMessageID);
            Require(i >= 0, "Message not found", 404);
            db.Notifications.Remove(list[i]);
            list.RemoveAt(i);
            // the rest, starting from the one after the deleted message (null when none is left: the page goes back)
            var rest = list.Skip(i).Concat(list.Take(i)).Select(n => new MemberViewNotificationList { MessageID = n.MessageID, MessageTitle = n.Title,
                MessageDate = Store.DayTime(n.Date), IsMessageRead = n.IsRead ? "True" : "False", MessageText = n.Text }).ToList();
            return new MemberDeleteNotification { StatusCode = 200, ErrorMessage = "Message deleted", ReturnObject = L(Head(s, "NOTIFICATION", new MemberViewNotificationReturnObject
                { MemberCards = L(db.ToMembershipCard(card)), Notifications = rest.Count == 0 ? null : rest })) };
        });

        // ---------- transactions ----------
        Post(app, db, "MemberTransactions", (MemberTransactionsPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberTransactions { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "TRANSACTIONS", new MemberTransactionsReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card),
                Transactions = db.Transactions.Where(t => t.UserCardID == card.UserCardID).OrderByDescending(t => t.Date).Select(t => new MemberTransactionsList
                {
                    POSCode = t.OutletCode, OutletName = db.OutletByCode(t.OutletCode)?.OutletName ?? t.OutletCode, TransactionDate = Store.Day(t.Date),
                    OutletBillAmount = Store.Money(t.BillAmount), OutletBillDiscount = Store.Money(t.BillDiscount), OutletPax = t.Pax.ToString()
                }).ToList()
            })) };
        });

        // ---------- reservations ----------
        Post(app, db, "MemberReservationOptions", (MemberReservationOptionsPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberReservationOptions { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "BOOKING", new MemberReservationOptionsReturnObject
                { MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card), ReservationOptions = db.ReservationOptions.ToList() })) };
        });

        Post(app, db, "MemberReservationMasters", (MemberReservationMastersPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var option = db.ReservationOptions.FirstOrDefault(o => o.ReservationType == p.VCharTransType);
            Require(option != null, "Reservation option not found", 404);
            return new MemberReservationMasters { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, option.ReservationTitle, new MemberReservationMastersReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)),
                VouchersList = db.Vouchers.Where(v => v.UserCardID == card.UserCardID && v.Status == "Active")
                    .Select(v => new ReservationVouchersList { VoucherNumber = v.VoucherNumber, VoucherName = v.VoucherName }).ToList(),
                PropertyList = db.ReservationProperties.ToList(), ReservationForList = db.ReservationFor?.ToList()
            })) };
        });

        Post(app, db, "MemberReservation", (MemberReservationPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var option = db.ReservationOptions.FirstOrDefault(o => o.ReservationType == p.VCharTransType);
            Require(option != null, "Reservation option not found", 404);
            Require(db.ReservationProperties.Any(x => x.PropertyCode == p.VCharPropertyCode), "Select Hotel");
            Require(db.ReservationFor.Any(x => x.ReservationForValue == p.VCharReservationFor), "Select Reservation For");
            Require(DateTime.TryParse(p.DtFromDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out var from), "Select the date");
            Require(int.TryParse(p.VCharNoOfDays, out var days) && days > 0, "Enter No. Of Days");
            Require(int.TryParse(p.VCharNoOfPeople, out var people) && people > 0, "Enter No. Of People");
            if (option.ReservationType == "F")
                Require(db.Vouchers.Any(v => v.UserCardID == card.UserCardID && v.Status == "Active" && v.VoucherNumber == p.VCharVoucherNumber),
                    "Select Voucher You Want To Use");
            var r = new Reservation
            {
                ReservationID = db.NextNumber("RS"), UserCardID = card.UserCardID, ReservationType = option.ReservationType, PropertyCode = p.VCharPropertyCode,
                ReservationFor = p.VCharReservationFor, CheckInDate = from, NoOfDays = days, NoOfPeople = people,
                VoucherNumber = string.IsNullOrEmpty(p.VCharVoucherNumber) ? "" : p.VCharVoucherNumber, GuestMessage = p.VCharGuestMessage ?? "",
                ReservationDate = DateTime.Now, Status = "Requested", PNRNumber = ""
            };
            db.Reservations.Add(r);
            return new MemberReservation { StatusCode = 200, ErrorMessage = "Your request has been sent",
                ReturnObject = L(new MemberReservationReturnObject { ReservationID = r.ReservationID }) };
        });

        Post(app, db, "MemberReservationsHistory", (MemberReservationsHistoryPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberReservationsHistory { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "MY BOOKINGS", new MemberReservationsHistoryReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card),
                ReservationsHistoryList = db.Reservations.Where(r => r.UserCardID == card.UserCardID).OrderByDescending(r => r.ReservationDate).Select(r => new MemberReservationsHistoryList
                {
                    ReservationID = r.ReservationID,
                    ReservationType = db.ReservationOptions.FirstOrDefault(o => o.ReservationType == r.ReservationType)?.ReservationTitle ?? r.ReservationType,
                    ReservationFor = db.ReservationFor.FirstOrDefault(f => f.ReservationForValue == r.ReservationFor)?.ReservationForName ?? r.ReservationFor,
                    ReservationDate = Store.DayTime(r.ReservationDate), PNRNumber = r.PNRNumber ?? "", ReservationStatus = r.Status,
                    PropertyName = db.ReservationProperties.FirstOrDefault(x => x.PropertyCode == r.PropertyCode)?.PropertyName ?? r.PropertyCode,
                    CheckInDate = Store.Day(r.CheckInDate), NoOfDays = r.NoOfDays.ToString(), NoOfPeople = r.NoOfPeople.ToString(), GuestMessage = r.GuestMessage,
                    VoucherName = db.Vouchers.FirstOrDefault(v => v.VoucherNumber == r.VoucherNumber)?.VoucherName ?? ""
                }).ToList()
            })) };
        });

        // ---------- referrals ----------
        Post(app, db, "MemberReferralsList", (MemberReferralsListPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberReferralsList { StatusCode = 200, ErrorMessage = "Success", ReturnObject = L(Head(s, "MY REFERRALS", new MemberReferralsListReturnObject
            {
                MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card),
                Vouchers = CardReferrals(db, card).Select(r => new MemberAllReferralsList { ReferralNo = r.ReferralNo, ReferralDate = Store.Day(r.Date),
                    GuestName = r.GuestName, GuestMobile = r.GuestMobile, ReferralStatus = r.Status }).ToList()
            })) };
        });

        Post(app, db, "MemberAddReferrals", (MemberAddReferralsPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            var mobile = (p.VCharGuestMobileNo ?? "").Trim();
            Require(!string.IsNullOrWhiteSpace(p.VCharGuestName), "Enter the guest's name");
            Require(IsMobile(mobile), "Enter the guest's 10 digit mobile number");
            Require(db.MemberByMobile(mobile) == null, "This mobile number is already a member");
            Require(!db.Referrals.Any(r => r.GuestMobile == mobile), "This mobile number has already been referred");
            var referral = new Referral { ReferralNo = db.NextNumber("RF"), UserCardID = card.UserCardID, Date = DateTime.Now, GuestName = p.VCharGuestName.Trim(),
                GuestMobile = mobile, GuestMobile2 = (p.VCharGuestMobileNo2 ?? "").Trim(), Status = "Pending" };
            db.Referrals.Add(referral);
            return new MemberAddReferrals { StatusCode = 200, ErrorMessage = $"Thank you for referring {referral.GuestName} (Referral No. {referral.ReferralNo})",
                ReturnObject = L(Head(s, "MY REFERRALS", new MemberAddReferralsReturnObject
                {
                    MemberCards = L(db.ToMembershipCard(card)), TopBannersList = Banners(card),
                    Vouchers = CardReferrals(db, card).Select(r => new MemberAddReferralsList { ReferralNo = r.ReferralNo, ReferralDate = Store.Day(r.Date),
                        GuestName = r.GuestName, GuestMobile = r.GuestMobile, ReferralStatus = r.Status }).ToList()
                })) };
        });

        // ---------- offers ----------
        Post(app, db, "MemberOffersList", (MemberOffersListPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var card = db.CardOf(s, p.VCharUserCardID);
            return new MemberOffersList { StatusCode = 200, ErrorMessage = "Success", ReturnObject = Head(s, "SPECIAL OFFERS", new MemberOffersListReturnObject
            {
                PrgRunByImgOpenURL = card.PrgRunByImgOpenURL, ActiveMemberCard = db.ToMembershipCard(card), TopBannersList = Banners(card),
                OffersList = db.Offers.Where(o => db.OfferApplies(o, card) && o.ValidTill >= DateTime.Today).Select(o => new MemberOffersListData
                    { PromotionID = o.PromotionID, PromotionTitle = o.Title, ThumbImgURL = o.ThumbImgURL, ValidTill = Store.Day(o.ValidTill),
                      EventVenue = o.EventVenue, UserCardID = card.UserCardID }).ToList()
            }) };
        });

        Post(app, db, "MemberOfferDetails", (MemberOfferDetailsPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            // from HomePage the request has no card: the offer must be for one of the member's cards
            var cards = string.IsNullOrEmpty(p.VCharUserCardID) ? db.CardsOf(s.Member) : L(db.CardOf(s, p.VCharUserCardID));
            var o = db.Offers.FirstOrDefault(x => x.PromotionID == p.VCharPromotionID);
            var card = o == null ? null : cards.FirstOrDefault(c => db.OfferApplies(o, c));
            Require(card != null, "Offer not found", 404);
            return new MemberOfferDetails { StatusCode = 200, ErrorMessage = "Success", ReturnObject = Head(s, "OFFER DETAILS", new MemberOfferDetailsReturnObject
            {
                ActiveMemberCard = db.ToMembershipCard(card),
                OfferDetailsData = new MemberOfferDetailsData { PromotionID = o.PromotionID, PromotionTitle = o.Title, ThumbImgURL = o.ThumbImgURL,
                    PromotionHTML = o.PromotionHTML, PromotionTC = o.PromotionTC, ValidTill = Store.Day(o.ValidTill), EventVenue = o.EventVenue,
                    ContactMobile = o.ContactMobile, ContactEmail = o.ContactEmail, ExternalURL = o.ExternalURL, PromoLatitude = o.Latitude,
                    PromoLongitude = o.Longitude, AboutUsHTML = o.AboutUsHTML },
                MemberOtherCardsList = db.CardsOf(s.Member).Where(c => c != card).Select(db.ToMembershipCard).ToList(),
                PromotionBannersList = o.Banners.Select(b => new PromotionBanners { PromoBannerURL = b }).ToList()
            }) };
        });

        // ---------- surveys (feedback) ----------
        Post(app, db, "MemberSurveyList", (MemberSurveyListPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            // without a card (HomePage's pending feedbacks): the surveys of all the member's cards
            var card = string.IsNullOrEmpty(p.VCharUserCardID) ? null : db.CardOf(s, p.VCharUserCardID);
            var cardIds = (card == null ? db.CardsOf(s.Member) : L(card)).Select(c => c.UserCardID).ToHashSet();
            var surveys = db.Surveys.Where(v => cardIds.Contains(v.UserCardID)).OrderByDescending(v => v.BillDate).ToList();
            return new MemberSurveyList { StatusCode = 200, ErrorMessage = "Success", ReturnObject = Head(s, "FEEDBACKS", new MemberSurveyListReturnObject
            {
                ActiveMemberCard = card == null ? null : db.ToMembershipCard(card),
                SurveyOpenList = surveys.Where(v => v.Status == "Open").Select(v => SurveyRow(db, v)).ToList(),
                SurveyClosedList = surveys.Where(v => v.Status != "Open").Select(v => SurveyRow(db, v)).ToList()
            }) };
        });

        Post(app, db, "MemberSurveyDetails", (MemberSurveyDetailsPara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var v = MemberSurvey(db, s, p.VCharUserCardID, p.VCharMemberSurveyID);
            var card = db.Cards.First(c => c.UserCardID == v.UserCardID);
            var o = db.OutletByCode(v.OutletCode) ?? new Outlet();
            var avg = AverageRating(v);
            return new MemberSurveyDetails { StatusCode = 200, ErrorMessage = "Success", ReturnObject = Head(s, "FEEDBACK", new MemberSurveyDetailsReturnObject
            {
                ActiveMemberCard = db.ToMembershipCard(card),
                SurveyDetailsMst = new MemberSurveyDetailsMstData
                {
                    MemberSurveyID = v.MemberSurveyID, SurveyTitle = v.Title, SurveyText = v.Text, MemberAvgRating = avg.ToString("0.0", CultureInfo.InvariantCulture),
                    MemberAvgRatingStars = Stars((int)Math.Round(avg)), MemberFeedback = v.Feedback ?? "", SurveyStatus = v.Status, BillDate = Store.Day(v.BillDate),
                    OutletBillAmount = Store.Money(v.BillAmount), OutletBillDiscount = Store.Money(v.BillDiscount), OutletPax = v.Pax.ToString(),
                    OutletCode = v.OutletCode, OutletName = o.OutletName
                },
                SurveyDetailsQList = v.Questions.OrderBy(q => q.DisplayOrder).Select(q => new MemberSurveyDetailsQListData
                {
                    MemberSurveyDetailID = q.MemberSurveyDetailID, DisplayOrder = q.DisplayOrder.ToString(), BackgroundColorCode = q.ColorCode ?? "",
                    IsMandatory = q.Mandatory ? "True" : "False", MemberRating = q.Rating.ToString(), MemberRatingStars = Stars(q.Rating),
                    SurveyQuestionID = q.SurveyQuestionID, SurveyQuestionText = q.Text, Questiontype = q.QuestionType ?? "R", AnswerOptions = q.AnswerOptions ?? ""
                }).ToList()
            }) };
        });

        Post(app, db, "MemberSurveyUpdate", (MemberSurveyUpdatePara p) =>
        {
            var s = db.Auth(p.VCharTokenID, p.VCharUserID);
            var v = MemberSurvey(db, s, p.VCharUserCardID, p.VCharMemberSurveyID);
            Require(v.Status == "Open", "This feedback has already been shared");
            var answers = ParseAnswers(p.VCharSurveyDetailsXMLList);
            var ratings = new Dictionary<SurveyQuestion, int>();
            foreach (var q in v.Questions)
            {
                var rating = 0;
                Require(!answers.TryGetValue(q.MemberSurveyDetailID, out var text) || string.IsNullOrWhiteSpace(text) || int.TryParse(text.Trim(), out rating) && rating >= 0 && rating <= 5,
                    "Rating must be between 1 and 5");
                Require(!q.Mandatory || rating > 0, "Please share rating for all mandatory questions!");
                ratings[q] = rating;
            }
            foreach (var kv in ratings) kv.Key.Rating = kv.Value;
            v.Feedback = p.VCharMemberFeedback ?? "";
            v.Status = "Closed";
            return new MemberSurveyUpdate { StatusCode = 200, ErrorMessage = "Thank you for sharing your feedback", ReturnObject = new MemberSurveyUpdateReturnObject() };
        });
    }

    // ---------- helpers over the store ----------
    static List<TopBanners> Banners(Card card) => card.TopBanners?.Select(b => new TopBanners { TopBannerURL = b }).ToList();

    /// <summary>No card: null, which is how HomePage (directly, or through GlobalMemberCardsList after login) knows to open AddCardPage.</summary>
    static List<MemberCards> MemberCardsOrNull(Store db, List<Card> cards) => cards.Count == 0 ? null : cards.Select(db.ToMemberCards).ToList();

    static List<HomePageOffersList> HomeOffers(Store db, List<Card> cards) =>
        db.Offers.Where(o => o.ValidTill >= DateTime.Today).Select(o => (o, card: cards.FirstOrDefault(c => db.OfferApplies(o, c))))
            .Where(x => x.card != null)
            .Select(x => new HomePageOffersList { PromotionID = x.o.PromotionID, PromotionTitle = x.o.Title, ThumbImgURL = x.o.ThumbImgURL,
                PromoEndDate = Store.Day(x.o.ValidTill), EventVenue = x.o.EventVenue, MobileUserCardID = x.card.UserCardID }).ToList();

    /// <summary>The vouchers a card's list shows: those still on it that no redemption holds (active or expired).</summary>
    static List<Voucher> ListedVouchers(Store db, Card card) =>
        db.Vouchers.Where(v => v.UserCardID == card.UserCardID && (v.Status == "Active" || v.Status == "Expired"))
            .OrderBy(v => v.Status == "Active" ? 0 : 1).ThenBy(v => v.ValidTill).ToList();

    /// <summary>A card's messages, newest first.</summary>
    static List<Notification> Messages(Store db, Card card) =>
        db.Notifications.Where(n => n.UserCardID == card.UserCardID).OrderByDescending(n => n.Date).ThenByDescending(n => n.MessageID).ToList();

    static List<Referral> CardReferrals(Store db, Card card) =>
        db.Referrals.Where(r => r.UserCardID == card.UserCardID).OrderByDescending(r => r.Date).ToList();

    static Survey MemberSurvey(Store db, Session s, string userCardId, string surveyId)
    {
        var cardIds = (string.IsNullOrEmpty(userCardId) ? db.CardsOf(s.Member) : L(db.CardOf(s, userCardId))).Select(c => c.UserCardID).ToHashSet();
        return db.Surveys.FirstOrDefault(v => v.MemberSurveyID == surveyId && cardIds.Contains(v.UserCardID))
            ?? throw new ApiError(404, "Feedback not found");
    }

    static MemberSurveyListData SurveyRow(Store db, Survey v) => new()
    {
        MemberSurveyID = v.MemberSurveyID, MemberAvgRating = AverageRating(v).ToString("0.0", CultureInfo.InvariantCulture), SurveyTitle = v.Title,
        SurveyText = v.Text ?? "", TransactionsID = v.TransactionsID, MemeberCardDetailID = v.UserCardID, BillDate = Store.Day(v.BillDate),
        OutletBillAmount = Store.Money(v.BillAmount), OutletBillDiscount = Store.Money(v.BillDiscount), OutletPax = v.Pax.ToString(),
        OutletCode = v.OutletCode, OutletName = db.OutletByCode(v.OutletCode)?.OutletName ?? ""
    };

    static double AverageRating(Survey v)
    {
        var rated = v.Questions.Where(q => q.Rating > 0).ToList();
        return rated.Count == 0 ? 0 : rated.Average(q => q.Rating);
    }

    static string Stars(int rating) => new string('★', Math.Clamp(rating, 0, 5)) + new string('☆', 5 - Math.Clamp(rating, 0, 5));

    /// <summary>
    /// Reads the answers that SurveyViewUpdatePage sends: a List&lt;SurveyQListUpdate&gt; written by XmlSerializer
    /// (BLLServices.GetXMLFromObject), with every '"' swapped for '‡'. Returns MSDetailID -> MRating.
    /// </summary>
    static Dictionary<string, string> ParseAnswers(string xml)
    {
        Require(!string.IsNullOrWhiteSpace(xml), "Please share rating for all mandatory questions!");
        XDocument doc;
        try { doc = XDocument.Parse(xml.Replace("‡", "\"").Trim()); }
        catch (System.Xml.XmlException) { throw new ApiError(400, "Invalid feedback answers"); }
        string Child(XElement e, string name) => e.Elements().FirstOrDefault(x => x.Name.LocalName == name)?.Value;
        return doc.Descendants().Where(e => e.Name.LocalName == nameof(SurveyQListUpdate))
            .Select(e => (id: Child(e, nameof(SurveyQListUpdate.MSDetailID)), rating: Child(e, nameof(SurveyQListUpdate.MRating))))
            .Where(x => x.id != null)
            .GroupBy(x => x.id).ToDictionary(g => g.Key, g => g.Last().rating ?? "");
    }
}
