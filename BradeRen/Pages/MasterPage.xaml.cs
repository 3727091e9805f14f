/*
 * The app's side menu and the host of its detail pages. UpdateMenuList rebuilds the rows from
 * Preferences and GlobalVar when the page is built and each time the menu opens or closes. Picking
 * a row sets or clears GlobalVar.GlobalUserCardID and swaps Detail, while Log Out replaces the
 * whole main page.
 */
using System;
using System.Collections.Generic;
using BradeRen.Helpers;
using BradeRen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        private List<MenuItemsList> menuList;

        public MasterPage()
        {
            InitializeComponent();
            UpdateMenuList("");

            //Cards loaded after this page was made show up the next time the menu opens
            IsPresentedChanged += (sender, e) => UpdateMenuList("");
        }

        //Rebuilds the menu: Home, one row per member card, Profile and Log Out
        public void UpdateMenuList(string strMenu)
        {
            LblUserFullName.Text = Preferences.Get("UserFullName", "");

            menuList = new List<MenuItemsList>();
            menuList.Add(new MenuItemsList { MenuName = "Home", MenuType = "HOME", MenuValue = "" });

            // With no card list set, the menu holds only Home, Profile and Log Out.
            if (GlobalVar.GlobalMemberCardsList != null)
            {
                foreach (MemberCards memberCard in GlobalVar.GlobalMemberCardsList)
                {
                    // MenuValue keeps the card id so a tap on this row can select that card.
                    menuList.Add(new MenuItemsList { MenuName = memberCard.CardShortName, MenuType = "CARD", MenuValue = memberCard.UserCardID });
                }
            }

            menuList.Add(new MenuItemsList { MenuName = "Profile", MenuType = "PROFILE", MenuValue = "" });
            menuList.Add(new MenuItemsList { MenuName = "Log Out", MenuType = "LOGOUT", MenuValue = "" });

            ListViewMenu.ItemsSource = menuList;
        }

        private void ListViewMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var itemmenu = e.SelectedItem as MenuItemsList;
            if (itemmenu == null)
            {
                return;
            }
            // Clearing the selection lets the same row be tapped again; it raises this event once
            // more with a null item, which the check above ignores.
            ListViewMenu.SelectedItem = null;
            IsPresented = false;

            if (itemmenu.MenuType == "HOME")
            {
                GlobalVar.GlobalUserCardID = null;
                Detail = new NavigationPage(new HomePage());
            }
            if (itemmenu.MenuType == "CARD")
            {
                GlobalVar.GlobalUserCardID = itemmenu.MenuValue;
                Detail = new NavigationPage(new CardDashbordPage());
            }
            if (itemmenu.MenuType == "PROFILE")
            {
                Detail = new NavigationPage(new ProfilePage());
            }
            if (itemmenu.MenuType == "LOGOUT")
            {
                // Replaces MainPage rather than Detail, so this menu is dropped and LogOutPage
                // runs the logout when it appears.
                Application.Current.MainPage = new NavigationPage(new LogOutPage());
            }
        }
    }
}
