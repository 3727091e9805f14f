/*
 * Request and reply shapes for member login. The file also declares MemberCards, which the login,
 * home page and add-card replies share, and TokenResponse, which holds an access token with its
 * type, lifetime and times. MemberCards turns its colour text into Xamarin.Forms colours through
 * read-only properties that a view can bind to. When no colour is given, these properties fall
 * back to white text or a dark, partly see-through background.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace BradeRen.Models
{
    public class MemberLogIn
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberLogInReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberLogInReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public string TotalNewMessages { get; set; }
        public string UserEmail { get; set; }
        public string UserMobileNumber { get; set; }

        public List<MemberCards> MemberCards { get; set; }
        public List<AppVersion> AppVersion { get; set; }
        public List<HomePageOffersList> OffersList { get; set; }
    }

    public class MemberLogInPara
    {
        public string VCharMobile { get; set; }
        public string VCharPassword { get; set; }
        public string VCharDeviceID { get; set; }
        public string VCharDeviceOS { get; set; }
        public string VCharUserType { get; set; }
        public string VCharFirebaseTokenID { get; set; }
        public string VChargeolatitude { get; set; }
        public string VChargeolongitude { get; set; }
        public string VCharAppCode { get; set; }
        public string VCharPhoneModelName { get; set; }
    }

    
    public class MemberCards
    {
        public string UserCardID { get; set; }
        public string CardShortName { get; set; }
        public string NameOnCard { get; set; }
        public string CardNo { get; set; }
        public string CardExpiry { get; set; }
        public string CardStatus { get; set; }
        public string CardImgURL { get; set; }
        public string CardTextColor { get; set; }
        public string CardTextBackColor { get; set; }
        public string CardLevelName { get; set; }
        public string PhotoOnCard { get; set; }
        public string MessageCount { get; set; }
        /// <summary>
        /// Every colour getter trims the text first, so a value made only of spaces counts as
        /// missing and takes the fallback. A non-empty value that is not valid hex still goes
        /// straight to the converter.
        /// </summary>
        public Color CardNameColor
        {
            get { if (!string.IsNullOrEmpty(CardTextColor?.Trim()))
                { return Color.FromHex(CardTextColor.Trim()); }
                return Color.FromHex("#FFFFFF");
            }
        }
        /// <summary>
        /// Parses the text colour with Xamarin.Essentials and sets its alpha to 30 out of 255,
        /// about 12 percent opaque, keeping red, green and blue unchanged. For example, "#FF0000"
        /// becomes faint red. The fallback is solid white.
        /// </summary>
        public Color CardNumberColor
        {
            get
            {
                if (!string.IsNullOrEmpty(CardTextColor?.Trim()))
                {
                    return ColorConverters.FromHex(CardTextColor.Trim()).WithAlpha(30);
                }
                return Color.FromHex("#FFFFFF");
            }
        }
        /// <summary>
        /// Works like CardNumberColor but sets alpha to 45 out of 255, about 18 percent opaque, so
        /// level text shows slightly stronger than the card number.
        /// </summary>
        public Color CardLevelColor
        {
            get
            {
                if (!string.IsNullOrEmpty(CardTextColor?.Trim()))
                {
                    return ColorConverters.FromHex(CardTextColor.Trim()).WithAlpha(45);
                }
                return Color.FromHex("#FFFFFF");
            }
        }
        /// <summary>
        /// Reads CardTextBackColor rather than CardTextColor. The fallback #59141414 is in ARGB
        /// form, and its leading 59 gives a near-black background that is partly see-through.
        /// </summary>
        public Color CardBackgroundColor {
            get
            {
                if (!string.IsNullOrEmpty(CardTextBackColor?.Trim()))
                {
                    return Color.FromHex(CardTextBackColor.Trim());
                }
                return Color.FromHex("#59141414");
            }
        }
        /// <summary>
        /// Returns the same colour as CardNameColor, because both read CardTextColor and use the
        /// same white fallback.
        /// </summary>
        public Color CardForeColor
        {
            get
            {
                if (!string.IsNullOrEmpty(CardTextColor?.Trim()))
                {
                    return Color.FromHex(CardTextColor.Trim());
                }
                return Color.FromHex("#FFFFFF");
            }
        }
    }
   
    /// <summary>
    /// Expires_in is an integer, but Issued and Expires are kept as text, so comparing times needs
    /// parsing by the caller.
    /// </summary>
    public class TokenResponse
    {
        public string Access_token { get; set; }

        public string Token_type { get; set; }

        public int Expires_in { get; set; }

        public string UserName { get; set; }

        public string Issued { get; set; }

        public string Expires { get; set; }
    }
}
