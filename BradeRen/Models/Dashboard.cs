/*
 * Shapes for the card dashboard call. CardDashboardPara carries the device, token, user and card
 * ids sent with the request. CardDashboard is the reply envelope, and the entries in its
 * ReturnObject list hold the user's profile, visit and spend totals, menu links, cards and
 * banners. MembershipCard and TopBanners are declared here and are also used by the POS, referral,
 * notification and offer replies, so changing them affects those replies as well.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class CardDashboard
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<CardDashboardReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class CardDashboardReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public string MemberSince { get; set; }
        public string TotalVisits { get; set; }
        /// <summary>
        /// Totals, spends and discounts are plain strings, so a caller must parse them before doing
        /// any arithmetic.
        /// </summary>
        public string TotalSpends { get; set; }
        public string TotalDiscounts { get; set; }

        public string PrgRunByImgOpenURL { get; set; }
        public string HelpdeskNumber { get; set; }

        public string MenuHotelURL { get; set; }
        public string MenuOutletsURL { get; set; }
        public string MenuSpecialOffersURL { get; set; }
        public string MenuAboutUsURL { get; set; }
        public string MenuPrivacyPolicyURL { get; set; }
        public string MenuTnCURL { get; set; }
        public string MenuContactUsURL { get; set; }

        public List<MembershipCard> MemberCards { get; set; }

        public List<TopBanners> TopBannersList { get; set; }
    }

    /// <summary>
    /// Every field, including NewMessages, Vouchers and Redemptions, is a string, and nothing here
    /// converts them to numbers.
    /// </summary>
    public class MembershipCard
    {
        public string UserCardID { get; set; }
        public string CardShortName { get; set; }
        public string NameOnCard { get; set; }
        public string CardNo { get; set; }
        public string CardExpiry { get; set; }
        public string CardStatus { get; set; }
        public string CardBannerImgURL { get; set; }
        public string PrgRunByImgURL { get; set; }

        public string NewMessages { get; set; }
        public string Vouchers { get; set; }
        public string Redemptions { get; set; }
    }

    public class TopBanners
    {
        public string TopBannerURL { get; set; }
    }

    /// <summary>
    /// Every parameter, ids included, is a string, so callers pass ids in text form.
    /// </summary>
    public class CardDashboardPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
    }
}
