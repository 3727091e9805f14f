/*
 * Request and reply shapes for opening one promotion. MemberOfferDetailsPara adds a promotion id
 * to the session and card ids. The reply holds a single ReturnObject carrying the active card, the
 * offer's details, the member's other cards and the promotion banners.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberOfferDetails
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Unlike most reply envelopes in these models, this is one object rather than a list, so
        /// callers read it directly instead of taking an element from a list.
        /// </summary>
        public MemberOfferDetailsReturnObject ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberOfferDetailsReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }

        public MembershipCard ActiveMemberCard { get; set; }
        public MemberOfferDetailsData OfferDetailsData { get; set; }
        public List<MembershipCard> MemberOtherCardsList { get; set; }
        public List<PromotionBanners> PromotionBannersList { get; set; }
    }

    /// <summary>
    /// Holds the offer body and its terms as HTML or text strings, plus venue, contact, external
    /// link and location details. PromoLatitude and PromoLongitude are strings and need parsing
    /// before they can be used on a map.
    /// </summary>
    public class MemberOfferDetailsData
    {
        public string PromotionID { get; set; }
        public string PromotionTitle { get; set; }
        public string ThumbImgURL { get; set; }
        public string PromotionHTML { get; set; }
        public string PromotionTC { get; set; }

        public string ValidTill { get; set; }
        public string EventVenue { get; set; }
        public string ContactMobile { get; set; }
        public string ContactEmail { get; set; }
        public string ExternalURL { get; set; }
        public string PromoLatitude { get; set; }
        public string PromoLongitude { get; set; }

        public string AboutUsHTML { get; set; }
    }

    public class PromotionBanners
    {
        public string PromoBannerURL { get; set; }
    }

    public class MemberOfferDetailsPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharPromotionID { get; set; }
    }
}
