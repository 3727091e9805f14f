// Stand-in for the loyalty backend (loyaltyapi.example), which cannot be had here: the state that the
// real server keeps in its database, held in memory and seeded from seed.json beside the program.
// Tests reach it through Store.Current (or the WebApplication's services): members, cards, vouchers, ...,
// the live sessions (TokenID -> UserID) and the last OTP sent to each mobile (LastOtp).
using System.Globalization;
using BradeRen.Models;
using Newtonsoft.Json;

namespace LoyaltyApi;

/// <summary>
/// Holds a loyalty server's state in memory. Load fills the seeded lists from a JSON file with
/// Newtonsoft.Json, while sessions, OTPs, password resets and sign-up requests build up at run
/// time. NewToken maps a fresh uppercase 32-hex-digit token to a UserID in Sessions, and Auth
/// accepts a token only when its stored UserID equals the one given and that member exists. CardOf
/// and CardsOf then limit cards to that member. SendOtp prints a six-digit code and keeps it for
/// OtpFor. The mappers recount unread notifications, active vouchers and uncancelled redemptions on
/// each call and return the counts as strings.
/// </summary>
public class Store
{
    /// <summary>The state of the server started last (Server.Start or Main).</summary>
    public static Store Current { get; set; }

    // ---- seeded from seed.json ----
    public MemberLoginMasterReturnObject LoginMaster { get; set; }
    public AppVersion AppVersion { get; set; }
    public string WelcomeNoteURL { get; set; }
    public List<Member> Members { get; set; } = new();
    public List<Card> Cards { get; set; } = new();
    public List<Voucher> Vouchers { get; set; } = new();
    public List<Outlet> Outlets { get; set; } = new();
    public List<Redemption> Redemptions { get; set; } = new();
    public List<Notification> Notifications { get; set; } = new();
    public List<Transaction> Transactions { get; set; } = new();
    public List<ReservationOptionsList> ReservationOptions { get; set; } = new();
    public List<ReservationPropertyList> ReservationProperties { get; set; } = new();
    public List<ReservationForList> ReservationFor { get; set; } = new();
    public List<Reservation> Reservations { get; set; } = new();
    public List<Referral> Referrals { get; set; } = new();
    public List<Offer> Offers { get; set; } = new();
    public List<Survey> Surveys { get; set; } = new();
    public List<MenuItemsList> CardMenu { get; set; } = new();
    public Dictionary<string, string> HtmlContents { get; set; } = new();

    // ---- run-time state ----
    /// <summary>Live login sessions: TokenID -> UserID. Login adds one, logout removes it.</summary>
    public Dictionary<string, string> Sessions { get; } = new();
    /// <summary>The last OTP sent to each mobile (sign-up and forgot password).</summary>
    public Dictionary<string, string> LastOtp { get; } = new();
    /// <summary>Forgot-password requests: their TokenID -> the request.</summary>
    public Dictionary<string, PasswordReset> PasswordResets { get; } = new();
    /// <summary>Sign-up OTP requests: mobile -> MobileNumberID; and the mobiles whose OTP was validated.</summary>
    public Dictionary<string, string> SignUpRequests { get; } = new();
    public HashSet<string> VerifiedMobiles { get; } = new();

    int sequence = 7000;
    readonly Random random = new();

    public static Store Load(string seedPath) =>
        JsonConvert.DeserializeObject<Store>(File.ReadAllText(seedPath));

    public string OtpFor(string mobile) => LastOtp.TryGetValue(mobile ?? "", out var otp) ? otp : null;

    public string NextNumber(string prefix) => prefix + (++sequence);

    public string NewToken(string userId)
    {
        var token = Guid.NewGuid().ToString("N").ToUpperInvariant();
        Sessions[token] = userId;
        return token;
    }

    /// <summary>Generates an OTP for the mobile and "sends" it: the console is the SMS gateway's stand-in.</summary>
    public string SendOtp(string mobile)
    {
        var otp = random.Next(100000, 1000000).ToString(CultureInfo.InvariantCulture);
        LastOtp[mobile] = otp;
        Console.WriteLine($"OTP for {mobile}: {otp}");
        return otp;
    }

    public Member MemberByMobile(string mobile) => Members.FirstOrDefault(m => m.Mobile == (mobile ?? "").Trim());

    /// <summary>The member of a live session; refuses an unknown or ended TokenID, or one of another UserID.</summary>
    public Session Auth(string tokenId, string userId)
    {
        if (string.IsNullOrEmpty(tokenId) || !Sessions.TryGetValue(tokenId, out var owner) || owner != userId)
            throw new ApiError(401, "Your session has expired, please login again");
        var member = Members.FirstOrDefault(m => m.UserID == owner)
            ?? throw new ApiError(401, "Your session has expired, please login again");
        return new Session(tokenId, member);
    }

    public List<Card> CardsOf(Member member) => Cards.Where(c => c.UserID == member.UserID).ToList();

    /// <summary>One of the member's own cards; refuses any other card.</summary>
    public Card CardOf(Session session, string userCardId) =>
        Cards.FirstOrDefault(c => c.UserCardID == userCardId && c.UserID == session.Member.UserID)
        ?? throw new ApiError(404, "Card not found");

    public Outlet OutletByCode(string code) =>
        Outlets.FirstOrDefault(o => string.Equals(o.OutletCode, (code ?? "").Trim(), StringComparison.OrdinalIgnoreCase));

    // ---- figures computed from a card's own records ----
    public int NewMessages(Card card) => Notifications.Count(n => n.UserCardID == card.UserCardID && !n.IsRead);
    public int ActiveVouchers(Card card) => Vouchers.Count(v => v.UserCardID == card.UserCardID && v.Status == "Active");
    public int OpenRedemptions(Card card) => Redemptions.Count(r => r.UserCardID == card.UserCardID && r.Status != "Cancelled");
    public bool OfferApplies(Offer offer, Card card) => offer.UserCardIDs == null || offer.UserCardIDs.Count == 0 || offer.UserCardIDs.Contains(card.UserCardID);

    public MembershipCard ToMembershipCard(Card c) => new()
    {
        UserCardID = c.UserCardID, CardShortName = c.CardShortName, NameOnCard = c.NameOnCard, CardNo = c.CardNo,
        CardExpiry = c.CardExpiry, CardStatus = c.CardStatus, CardBannerImgURL = c.CardImgURL, PrgRunByImgURL = c.PrgRunByImgURL,
        NewMessages = NewMessages(c).ToString(), Vouchers = ActiveVouchers(c).ToString(), Redemptions = OpenRedemptions(c).ToString()
    };

    public MemberCards ToMemberCards(Card c) => new()
    {
        UserCardID = c.UserCardID, CardShortName = c.CardShortName, NameOnCard = c.NameOnCard, CardNo = c.CardNo,
        CardExpiry = c.CardExpiry, CardStatus = c.CardStatus, CardImgURL = c.CardImgURL, CardTextColor = c.CardTextColor,
        CardTextBackColor = c.CardTextBackColor, CardLevelName = c.CardLevelName, PhotoOnCard = c.PhotoOnCard ?? "",
        MessageCount = NewMessages(c).ToString()
    };

    public static string Day(DateTime d) => d.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
    public static string DayTime(DateTime d) => d.ToString("dd-MMM-yyyy hh:mm tt", CultureInfo.InvariantCulture);
    public static string Money(decimal m) => m.ToString("0.00", CultureInfo.InvariantCulture);
}

public record Session(string TokenID, Member Member);

/// <summary>A refusal: the StatusCode and ErrorMessage the app shows.</summary>
public class ApiError : Exception
{
    public int Code { get; }
    public ApiError(int code, string message) : base(message) => Code = code;
}

public class PasswordReset
{
    public string UserID { get; set; }
    public string Mobile { get; set; }
    public bool Verified { get; set; }
}

public class Member
{
    public string UserID { get; set; }
    public string Mobile { get; set; }
    public string Password { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string PhotoURL { get; set; }
    public string FirebaseTokenID { get; set; }
    public string FullName => $"{FirstName} {LastName}".Trim();
}

public class Card
{
    public string UserCardID { get; set; }
    public string CardNo { get; set; }
    /// <summary>The code a member types to add this card (AddCardPage "activation code").</summary>
    public string ActivationCode { get; set; }
    /// <summary>The owner; null for a free card that a member can still add.</summary>
    public string UserID { get; set; }
    public string CardShortName { get; set; }
    public string NameOnCard { get; set; }
    public string CardExpiry { get; set; }
    public string CardStatus { get; set; }
    public string CardLevelName { get; set; }
    public string CardImgURL { get; set; }
    public string CardTextColor { get; set; }
    public string CardTextBackColor { get; set; }
    public string PhotoOnCard { get; set; }
    public string PrgRunByImgURL { get; set; }
    public string PrgRunByImgOpenURL { get; set; }
    public string HelpdeskNumber { get; set; }
    public string DiscountCode { get; set; }
    public DateTime? MemberSince { get; set; }
    public List<string> TopBanners { get; set; } = new();
}

public class Voucher
{
    public string VoucherNumber { get; set; }
    public string UserCardID { get; set; }
    public string VoucherName { get; set; }
    /// <summary>Active, Redeemed (an open redemption holds it), Used, Expired or Transferred.</summary>
    public string Status { get; set; }
    public DateTime ValidTill { get; set; }
    public string ImgURL { get; set; }
    public string MaxDiscount { get; set; }
    public string TypeTag { get; set; }
    public string TChtml { get; set; }
    public bool Transferable { get; set; }
    public string QRCode { get; set; }
    public string TransferNo { get; set; }
    public string GuestName { get; set; }
    public string GuestMobile { get; set; }
}

public class Outlet
{
    public string OutletCode { get; set; }
    public string OutletID { get; set; }
    public string OutletName { get; set; }
    public string OutletAddress { get; set; }
    public string OutletCity { get; set; }
}

public class Redemption
{
    public string RedemptionNumber { get; set; }
    public string UserCardID { get; set; }
    public string VoucherNumber { get; set; }
    /// <summary>Requested, Used or Cancelled.</summary>
    public string Status { get; set; }
    public DateTime RequestDateTime { get; set; }
    public string OTP { get; set; }
    public string OutletCode { get; set; }
    public string BillNumber { get; set; }
    public decimal BillAmount { get; set; }
    public decimal BillDiscount { get; set; }
    public int Pax { get; set; }
    public string Remarks { get; set; }
}

public class Notification
{
    public string MessageID { get; set; }
    public string UserCardID { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    public DateTime Date { get; set; }
    public bool IsRead { get; set; }
}

public class Transaction
{
    public string UserCardID { get; set; }
    public string OutletCode { get; set; }
    public DateTime Date { get; set; }
    public decimal BillAmount { get; set; }
    public decimal BillDiscount { get; set; }
    public int Pax { get; set; }
}

public class Reservation
{
    public string ReservationID { get; set; }
    public string UserCardID { get; set; }
    public string ReservationType { get; set; }
    public string PropertyCode { get; set; }
    public string ReservationFor { get; set; }
    public DateTime CheckInDate { get; set; }
    public int NoOfDays { get; set; }
    public int NoOfPeople { get; set; }
    public string VoucherNumber { get; set; }
    public string GuestMessage { get; set; }
    public DateTime ReservationDate { get; set; }
    public string Status { get; set; }
    public string PNRNumber { get; set; }
}

public class Referral
{
    public string ReferralNo { get; set; }
    public string UserCardID { get; set; }
    public DateTime Date { get; set; }
    public string GuestName { get; set; }
    public string GuestMobile { get; set; }
    public string GuestMobile2 { get; set; }
    public string Status { get; set; }
}

public class Offer
{
    public string PromotionID { get; set; }
    public string Title { get; set; }
    public string ThumbImgURL { get; set; }
    public DateTime ValidTill { get; set; }
    public string EventVenue { get; set; }
    public string PromotionHTML { get; set; }
    public string PromotionTC { get; set; }
    public string ContactMobile { get; set; }
    public string ContactEmail { get; set; }
    public string ExternalURL { get; set; }
    public string Latitude { get; set; }
    public string Longitude { get; set; }
    public string AboutUsHTML { get; set; }
    /// <summary>The cards it is for; empty: every card.</summary>
    public List<string> UserCardIDs { get; set; } = new();
    public List<string> Banners { get; set; } = new();
}

public class Survey
{
    public string MemberSurveyID { get; set; }
    public string UserCardID { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    /// <summary>Open or Closed.</summary>
    public string Status { get; set; }
    public string TransactionsID { get; set; }
    public DateTime BillDate { get; set; }
    public decimal BillAmount { get; set; }
    public decimal BillDiscount { get; set; }
    public int Pax { get; set; }
    public string OutletCode { get; set; }
    public string Feedback { get; set; }
    public List<SurveyQuestion> Questions { get; set; } = new();
}

public class SurveyQuestion
{
    public string MemberSurveyDetailID { get; set; }
    public string SurveyQuestionID { get; set; }
    public string Text { get; set; }
    public bool Mandatory { get; set; }
    /// <summary>1..5; 0 = not answered.</summary>
    public int Rating { get; set; }
    public int DisplayOrder { get; set; }
    public string ColorCode { get; set; }
    public string QuestionType { get; set; }
    public string AnswerOptions { get; set; }
}
