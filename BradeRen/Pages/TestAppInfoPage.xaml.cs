/*
 * Fills a Xamarin.Forms page with app, device and display details, all read once in the
 * constructor, so the labels keep their values from page creation. A stored preference and a
 * helper's address string sit alongside the Xamarin.Essentials values, and a tap handler clears a
 * global card ID.
 */
using System;
using System.Net.NetworkInformation;
using BradeRen.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestAppInfoPage : ContentPage
    {
        public TestAppInfoPage()
        {
            InitializeComponent();

            LblNavigationTitle.Text = "Application Information";

            lblAppName.Text = "App Name :" + AppInfo.Name;
            lblPackageName.Text = "Package Name :" + AppInfo.PackageName;
            lblappVersion.Text = "Version Name:" + AppInfo.VersionString;
            lblBuildNumber.Text = "Build Number :" + AppInfo.BuildString;
            // The key is the member name text "AppUniqueID", not the constant's value; the empty
            // default leaves only the prefix when nothing is stored.
            lblAppUniqueID.Text = "App Unique ID: " + Preferences.Get(nameof(ConstantHelper.AppUniqueID), "");
            lblDeviceName.Text = "Device Name :" + DeviceInfo.Name;
            lblDeviceType.Text = "DeviceType :" + DeviceInfo.DeviceType.ToString();
            lblModel.Text = "Model :" + DeviceInfo.Model;
            lblManufacturer.Text = "Manufacturer :" + DeviceInfo.Manufacturer;
            lblPlatform.Text = "Platform : " + DeviceInfo.Platform.ToString();
            // The null-conditional yields null for a missing version, which concatenates as empty
            // text.
            lblVersion.Text = "Version :" + DeviceInfo.Version?.ToString();
            lblDeviceID.Text = "App Unique ID: " + Preferences.Get(nameof(ConstantHelper.AppUniqueID), "");
            // The display info is a snapshot, so later rotation or orientation changes are not
            // reflected in these labels.
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            lblorientation.Text = "Orientation :" + displayInfo.Orientation.ToString();
            lblrotation.Text = "Rotation :" + displayInfo.Rotation.ToString();
            lblwidth.Text = "Width :" + displayInfo.Width.ToString();
            lblheight.Text = "Height : " + displayInfo.Height.ToString();
            lbldensity.Text = "Density :" + displayInfo.Density.ToString();
            lblDeviceMacAddress.Text = "Uni. Address :" + ValidationHelper.GetYourDeviceMacAddress();
        }

        /// <summary>
        /// Returns the first Wi-Fi or Ethernet interface's address as hyphenated hex, e.g. bytes
        /// 0x00,0x1A become "00-1A"; "NoMac" when none match.
        /// </summary>
        private static string GetDeviceMacAddress()
        {
            var macs = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var item in macs)
            {
                if (item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || item.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    return BitConverter.ToString(item.GetPhysicalAddress().GetAddressBytes());
            }
            return "NoMac";
        }
        private void TapMenuHome_Tapped(object sender, System.EventArgs e)
        {
            // Only resets the shared card ID; this handler performs no navigation itself.
            GlobalVar.GlobalUserCardID = null;
        }
    }
}
