/*
 * Request and reply shapes for loading the in-app menu for one card. The Para class names the
 * device, token, user and card, and each reply entry returns the user's profile with a list of
 * menu items.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberCardAppMenu
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberCardAppMenuReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberCardAppMenuReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }

        public List<MenuItemsList> MenuItems { get; set; }
    }

    /// <summary>
    /// Each item is three strings. Nothing here limits MenuType to a fixed set of values, so any
    /// meaning given to it is up to the caller.
    /// </summary>
    public class MenuItemsList
    {
        public string MenuName { get; set; }
        public string MenuType { get; set; }
        public string MenuValue { get; set; }
    }

    public class MemberCardAppMenuPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
    }
}
