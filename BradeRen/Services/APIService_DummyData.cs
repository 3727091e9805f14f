/*
 * Supplies canned API responses so screens can be filled without a server. Each public static
 * method holds one response as a verbatim JSON string written with single quotes, turns those into
 * double quotes, and deserializes the result with Newtonsoft.Json into the matching model type.
 * The methods share no state and can be called in any order. Every payload uses the same envelope:
 * StatusCode 200, an empty ErrorMessage, a ReturnObject array with exactly one element,
 * IsNextPageExists false and an empty NextPageLink.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BradeRen.Models;

namespace BradeRen.Services
{
    /// <summary>
    /// Has no access modifier, so the class is internal and only code in the same assembly can
    /// reach these stubs; it holds only static methods and no fields.
    /// </summary>
    class APIServiceDummyData
    {

        /// <summary>
        /// Returns a login-screen payload whose single ReturnObject entry carries the top and
        /// bottom image sources, the bottom image's link target, and the call-us and email-us
        /// contacts.
        /// </summary>
        public static MemberLoginMaster DataGetMemberLoginMaster()
        {
            // Single quotes stand in for JSON double quotes because a verbatim string would
            // otherwise need every double quote doubled; any value added here must not contain an
            // apostrophe, since the later replacement would turn it into a quote and end the
            // string early.
            string dataGetMemberLoginMaster = @"{ 
'StatusCode': 200,
'ErrorMessage': '', 
'ReturnObject': [
{
'LoginTopImgScr': 'http://api-cards.example/hostdoc/LoginPageTopImg700X375.png',
'LoginBottomImgScr': 'http://api-test.example/hostdoc/LoginPageBottomImg.png',
'LoginBottomImgURL': 'http://www.partner.example',
'CallUsNumber': '+910000000000',
'EmailUsAddress': 'customercare@loyalty.example'
}
],
'IsNextPageExists': false,
'NextPageLink': ''
}";
            // The replacement runs over the whole text, keys and values alike, before parsing. The
            // string is parsed again on every call, so each caller gets a fresh object and can
            // change it without affecting later calls.
            return JsonConvert.DeserializeObject<MemberLoginMaster>(dataGetMemberLoginMaster.Replace("'", "\""));
        }

        /// <summary>
        /// Returns a home-page payload for one signed-in user, with a list of member cards and an
        /// app-version block nested inside the single ReturnObject entry.
        /// </summary>
        public static MemberHomePageData DataGetMemberHomePageData()
        {
            // TotalNewMessages is '5' here, which matches the sum of the two cards' MessageCount
            // values (0 + 5). AppVersion repeats the contact and image fields from the login
            // payload with the same values, and its force-update flags are the strings 'False',
            // not JSON booleans. Numeric-looking values are quoted, so they reach the model as
            // text unless a property type asks for conversion.
            string dataGetMemberHomePageData = @"{
'StatusCode': 200,
'ErrorMessage': '',
'ReturnObject': [
{
'TokenID': '1B282',
'UserID': '1',
'FirstName': 'Ravi',
'LastName': 'Kumar',
'UserPhotoURL': '',
'ScreenTitle': 'Membership Cards',
'TotalNewMessages': '5',
'UserEmail': 'ravi.kumar@mail.example',
'UserMobileNumber': '9000000000',
  'MemberCards': [
      {
      'UserCardID': '1',
      'CardShortName': 'First card',
      'NameOnCard': 'RAVI KUMAR',
      'CardNo': '10410001',
      'CardExpiry': '11/20',
      'CardStatus': 'Active',
      'CardImgURL': 'http://api-cards.example/hostdoc/product-card/104/104Silver.png',
      'MessageCount': '0'
      },
      {
      'UserCardID': '4',
      'CardShortName': 'Sample Card',
      'NameOnCard': 'RAVI',
      'CardNo': '99110002',
      'CardExpiry': '11/20',
      'CardStatus': 'Active',
      'CardImgURL': 'http://api-test.example/hostdoc/product-card/100/100B2-DemoCard.png',
      'MessageCount': '5'
      }
  ],
  'AppVersion': [
      {
      'AndroidVersion': '1.0.2',
      'AndroidForceUpdate': 'False',
      'iOSVersion': '1.0.2',
      'iOSForceUpdate': 'False',
      'VersionUpdateMessage': 'Update Application',
      'CallUsNumber': '+910000000000',
      'EmailUsAddress': 'customercare@loyalty.example',
      'LoginBottomImgScr': 'http://api-test.example/hostdoc/LoginPageBottomImg.png',
      'LoginBottomImgURL': 'http://www.partner.example',
      'LoginTopImgScr': 'http://api-cards.example/hostdoc/LoginPageTopImg700X375.png'
      }
  ]
  }
  ],
  'IsNextPageExists': false,
  'NextPageLink': ''
}";
            // Same single-to-double quote conversion as the other methods; with Newtonsoft's
            // default settings, a key that has no matching property is ignored rather than raising
            // an error.
            return JsonConvert.DeserializeObject<MemberHomePageData>(dataGetMemberHomePageData.Replace("'", "\""));

        }

        /// <summary>
        /// Returns the card app menu: a ReturnObject entry whose MenuItems list holds nine entries,
        /// each with a display name, a MenuType and a MenuValue.
        /// </summary>
        public static MemberCardAppMenu DataGetCardDashboardMenu()
        {
            // The meaning of MenuValue depends on MenuType. For 'SCR' it holds a page name such as
            // 'TransactionsPage', for 'URL' it holds a web address, and for 'HTM' it holds a
            // numeric code. Items appear in the array in the order the list keeps after
            // deserialization.
            string dataGetCardDashboardMenu = @"{
  'StatusCode': 200,
  'ErrorMessage': '',
  'ReturnObject': [
    {
      'TokenID': '1B282',
      'UserID': '1',
      'FirstName': 'Ravi',
      'LastName': 'Kumar',
      'UserPhotoURL': '',
      'ScreenTitle': 'App Menu',
      'MenuItems': [
        {
          'MenuName': 'About Hotel',
          'MenuType': 'HTM',
          'MenuValue': '1001'
        },
        {
          'MenuName': 'Restaurants & Bars',
          'MenuType': 'HTM',
          'MenuValue': '1002'
        },
        {
          'MenuName': 'Membership Benefits',
          'MenuType': 'HTM',
          'MenuValue': '1003'
        },
        {
          'MenuName': 'Transactions History',
          'MenuType': 'SCR',
          'MenuValue': 'TransactionsPage'
        },
        {
          'MenuName': 'Reservations History',
          'MenuType': 'SCR',
          'MenuValue': 'ReservationsHistoryPage'
        },
        {
          'MenuName': 'Terms & Conditions',
          'MenuType': 'HTM',
          'MenuValue': '1004'
        },
        {
          'MenuName': 'Privacy Policy',
          'MenuType': 'HTM',
          'MenuValue': '1005'
        },
        {
          'MenuName': 'Contact Us',
          'MenuType': 'URL',
          'MenuValue': 'http://www.loyalty.example/contact.html'
        },
        {
          'MenuName': 'About Us',
          'MenuType': 'URL',
          'MenuValue': 'https://www.hotel.example/en-us/hotels/city-hotel'
        }
      ]
    }
  ],
  'IsNextPageExists': false,
  'NextPageLink': ''
}";
            // Deserializes the menu payload after the quote conversion; no sorting or filtering is
            // applied, so callers receive the items exactly as written above.
            return JsonConvert.DeserializeObject<MemberCardAppMenu>(dataGetCardDashboardMenu.Replace("'", "\""));
        }

        /// <summary>
        /// Returns a dashboard payload for one card: member statistics, a set of menu link
        /// addresses, a one-element MemberCards list and three top banners.
        /// </summary>
        public static CardDashboard DataGetCardDashboard()
        {
            // TotalVisits, TotalSpends and TotalDiscounts are quoted strings, for example '9500'
            // rather than 9500. Inside the card, Vouchers and Redemptions are counts given as
            // strings. The first banner address is the same as the card's CardBannerImgURL.
            string dataGetCardDashboard = @"{
'StatusCode': 200,
'ErrorMessage': '',
'ReturnObject': [
{
'TokenID': '1B282',
'UserID': '1',
'FirstName': 'Ravi',
'LastName': 'Kumar',
'UserPhotoURL': '',
'ScreenTitle': 'First card',
'MemberSince': '16 Nov 2019',
'TotalVisits': '2',
'TotalSpends': '9500',
'TotalDiscounts': '1250',
'PrgRunByImgOpenURL': 'https://www.hotel.example/en-us/hotels/city-hotel/meeting-events',
'MenuHotelURL': 'https://members.example/goldclub/Hotels.aspx',
'MenuOutletsURL': 'https://members.example/goldclub/Outlets.aspx',
'MenuSpecialOffersURL': 'https://members.example/goldclub/Offers.aspx',
'MenuAboutUsURL': 'https://members.example/goldclub/AboutUs.aspx',
'MenuPrivacyPolicyURL': 'https://members.example/goldclub/PrivacyPolicy.aspx',
'MenuTnCURL': 'https://members.example/goldclub/TnC.aspx',
'MenuContactUsURL': 'https://members.example/goldclub/ContactUs.aspx',
'MemberCards': [
  {
  'UserCardID': '1',
  'CardShortName': 'First card',
  'NameOnCard': 'RAVI KUMAR',
  'CardNo': '10410001',
  'CardExpiry': '11/20',
  'CardStatus': 'Active',
  'CardBannerImgURL': 'http://api-cards.example/hostdoc/product-card/104/BN1.jpg',
  'PrgRunByImgURL': 'http://api-cards.example/hostdoc/product-card/104/RunByOK.jpg',
  'NewMessages': '0',
  'Vouchers': '29',
  'Redemptions': '1'
  }
],
'TopBannersList': [
  {
  'TopBannerURL': 'http://api-cards.example/hostdoc/product-card/104/BN1.jpg'
  },
  {
  'TopBannerURL': 'http://api-cards.example/hostdoc/product-card/104/BN2.jpg'
  },
  {
  'TopBannerURL': 'http://api-cards.example/hostdoc/product-card/104/BN3.jpg'
  }
]
}
],
'IsNextPageExists': false,
'NextPageLink': ''
}";
            // Parsed the same way as the other payloads; the shared envelope fields land on the
            // CardDashboard object and the screen data sits in its ReturnObject list.
            return JsonConvert.DeserializeObject<CardDashboard>(dataGetCardDashboard.Replace("'", "\""));

        }

        /// <summary>
        /// Returns the voucher list for one card. The card and banner blocks repeat the dashboard
        /// payload unchanged, and a Vouchers array is added at the ReturnObject level.
        /// </summary>
        public static MemberVouchers DataGetVouchersList()
        {
            // The key Vouchers appears at two levels with different shapes: inside the card it is
            // a count string ('29'), and on the ReturnObject it is an array of voucher objects.
            // The array holds fifteen entries that are not in number order (…02–06, then 25–30,
            // then 19–21, then 12), and each entry's image file name follows the last two digits
            // of its voucher number. MaxDiscount is an empty string in every entry.
            string dataGetVouchersList = @"{
  'StatusCode': 200,
  'ErrorMessage': '',
  'ReturnObject': [
    {
      'TokenID': '1B282',
      'UserID': '1',
      'FirstName': 'Ravi',
      'LastName': 'Kumar',
      'UserPhotoURL': '',
      'ScreenTitle': 'Vouchers List',
      'MemberCards': [
        {
          'UserCardID': '1',
          'CardShortName': 'First card',
          'NameOnCard': 'RAVI KUMAR',
          'CardNo': '10410001',
          'CardExpiry': '11/20',
          'CardStatus': 'Active',
          'CardBannerImgURL': 'http://api-cards.example/hostdoc/product-card/104/BN1.jpg',
          'PrgRunByImgURL': 'http://api-cards.example/hostdoc/product-card/104/RunByOK.jpg',
          'NewMessages': '0',
          'Vouchers': '29',
          'Redemptions': '1'
        }
      ],
      'TopBannersList': [
        {
          'TopBannerURL': 'http://api-cards.example/hostdoc/product-card/104/BN1.jpg'
        },
        {
          'TopBannerURL': 'http://api-cards.example/hostdoc/product-card/104/BN2.jpg'
        },
        {
          'TopBannerURL': 'http://api-cards.example/hostdoc/product-card/104/BN3.jpg'
        }
      ],
      'Vouchers': [
        {
          'VoucherNumber': '10411000102',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/02.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000103',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/03.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000104',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/04.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000105',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/05.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000106',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/06.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000125',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/25.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000126',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/26.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000127',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/27.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000128',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/28.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000129',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/29.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000130',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/30.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000119',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/19.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000120',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/20.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000121',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/21.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        },
        {
          'VoucherNumber': '10411000112',
          'VoucherValidTill': '30 Nov 2020',
          'VoucherStatus': 'Active',
          'VoucherImgURL': 'http://api-cards.example/hostdoc/product-vouchers/104/12.jpg',
          'MaxDiscount': '',
          'VoucherTypeTag': 'Rooms, Food'
        }
      ]
    }
  ],
  'IsNextPageExists': false,
  'NextPageLink': ''
}";

            // Deserializes the voucher payload after quote conversion; the voucher array order is
            // kept as written, so any sorting by number or date has to happen in the caller.
            return JsonConvert.DeserializeObject<MemberVouchers>(dataGetVouchersList.Replace("'", "\""));
        }
    }
}
