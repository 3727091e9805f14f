/*
 * Request and reply shapes for adding a card to a member. MemberAddCardPara sends the card number,
 * a short first name and a mobile access code along with the device, token and user ids. Each
 * reply entry returns the user's profile, their updated card list and their offers.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberAddCard
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberAddCardReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberAddCardPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharCardShortFirstName { get; set; }
        public string VCharCardNo { get; set; }
        public string VCharMobileAccessCode { get; set; }
    }

    public class MemberAddCardReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public string TotalNewMessages { get; set; }

        /// <summary>
        /// Uses MemberCards from MemberLogIn.cs, which adds colour helpers, rather than the
        /// MembershipCard type that the dashboard replies use.
        /// </summary>
        public List<MemberCards> MemberCards { get; set; }

        public List<HomePageOffersList> OffersList { get; set; }
    }
}
