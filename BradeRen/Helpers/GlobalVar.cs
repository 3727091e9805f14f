/*
 * Static fields that pages share as app-wide state: device data, contact details from the login
 * master, the logged-in member's profile and cards, the selected card, and the notification that
 * opened the app. The values live only in memory for as long as the process runs.
 */
using System.Collections.Generic;
using BradeRen.Models;

namespace BradeRen.Helpers
{
    public static class GlobalVar
    {
        //Device
        public static double GlobalDevideScreenWidth;
        public static string GlobalUserGeolatitude;
        public static string GlobalUserGeolongitude;

        //App contact details (login master)
        public static string GlobalAppCallUsNumber;
        public static string GlobalAppEmailID;
        public static string GlobalAppJoinNowURL;
        public static string GlobalLoginTopImgScrLink;

        //Logged in member
        public static string GlobalUserFirstName;
        public static string GlobalUserLastsName;
        public static string GlobalUserFullName;
        public static string GlobalUserEmail;
        public static string GlobalUserMobileNumber;
        public static string GlobalWelcomeNoteURL;
        /// <summary>
        /// MasterPage reads this list to add one menu row per card, and LogOutPage sets it to null,
        /// so readers must handle null.
        /// </summary>
        public static List<MemberCards> GlobalMemberCardsList;
        public static List<HomePageOffersList> GlobalHomePageOffersList;
        public static bool GlobalCheckOpenSurvey;
        public static bool GlobalCheckAppUpdate;

        //Selected card
        public static string GlobalUserCardID;
        public static string GlobalMembershipFooterImgOpenURL;
        public static string GlobalMembershipFooterImgLink;

        //Notification opened the app
        public static string GlobalMessageCardID;
        public static string GlobalMessageID;
    }
}
