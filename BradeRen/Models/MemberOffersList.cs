/*
 * Request and reply shapes for listing the offers on one card. The Para class names the device,
 * token, user and card. The reply holds one ReturnObject with the active card, the offers list and
 * the top banners.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberOffersList
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// A single object, as in MemberOfferDetails, rather than the list that most other replies
        /// use.
        /// </summary>
        public MemberOffersListReturnObject ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberOffersListReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }

        public string PrgRunByImgOpenURL { get; set; }

        public MembershipCard ActiveMemberCard { get; set; }
        public List<MemberOffersListData> OffersList { get; set; }

        public List<TopBanners> TopBannersList { get; set; }
    }

    public class MemberOffersListData
    {
        public string PromotionID { get; set; }
        public string PromotionTitle { get; set; }
        public string ThumbImgURL { get; set; }
        public string ValidTill { get; set; }

        public string EventVenue { get; set; }
        /// <summary>
        /// Each listed offer carries its own card id and PromotionID, which match the card and
        /// promotion fields that MemberOfferDetailsPara sends.
        /// </summary>
        public string UserCardID { get; set; }
    }

    public class MemberOffersListPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
    }
}
