/*
 * Builds the sign-up page's whole view tree in code. A three-column outer grid has zero-width side
 * columns and holds a scrolling form area above a footer row. The footer row is 60 high on phones
 * and 75 on tablets. The sign-up form starts visible and the verification-code form starts hidden,
 * both inside one scroll host. Controls are kept in fields and wired to handlers, and the static
 * helpers read styles, colors and the icon font from Application.Current.Resources.
 */
using Xamarin.Forms;

namespace BradeRen.Pages
{
    public partial class SignUpPage : ContentPage
    {
        /// <summary>
        /// Visual is set only on iOS and Android, and the Sign Up button starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Visual = VisualMarker.Default;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                Visual = VisualMarker.Material;
            }
            BackgroundColor = FindResource<Color>("EntryPageBackgroundColor");

            gridColumn0 = new ColumnDefinition { Width = 0 };
            gridColumn1 = new ColumnDefinition { Width = GridLength.Star };
            gridColumn2 = new ColumnDefinition { Width = 0 };
            GridLoginPage = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            GridLoginPage.ColumnDefinitions.Add(gridColumn0);
            GridLoginPage.ColumnDefinitions.Add(gridColumn1);
            GridLoginPage.ColumnDefinitions.Add(gridColumn2);

            var contentGrid = new Grid();
            Grid.SetColumn(contentGrid, 1);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            var footerRow = new RowDefinition();
            if (Device.Idiom == TargetIdiom.Phone)
            {
                footerRow.Height = 60;
            }
            else if (Device.Idiom == TargetIdiom.Tablet)
            {
                footerRow.Height = 75;
            }
            contentGrid.RowDefinitions.Add(footerRow);

            // Sign-up form
            EntFirstName = new Entry { Placeholder = "First Name", MaxLength = 20 };
            LblEntFirstNameError = CreateErrorLabel();
            EntLastName = new Entry { Placeholder = "Last Name", MaxLength = 20 };
            LblEntLastNameError = CreateErrorLabel();
            EntEmail = new Entry { Placeholder = "Email Address", MaxLength = 30 };
            LblEntEmailError = CreateErrorLabel();
            EntMobile = new Entry { Placeholder = "Your Mobile Number", MaxLength = 10 };
            LblEntMobileError = CreateErrorLabel();
            EntPassword = new Entry { Placeholder = "Enter Password", IsPassword = true, MaxLength = 15 };
            LblEntPasswordError = CreateErrorLabel();
            EntConfirmPassword = new Entry { Placeholder = "Confirm Password", IsPassword = true, MaxLength = 15 };
            LblEntConfirmPasswordError = CreateErrorLabel();

            ChkTnC = new CheckBox { IsChecked = false };
            ChkTnC.CheckedChanged += ChkTnC_CheckedChanged;

            TapViewTC = new TapGestureRecognizer();
            TapViewTC.Tapped += TapViewTC_Tapped;
            var termsLink = new StackLayout { Orientation = StackOrientation.Horizontal };
            termsLink.GestureRecognizers.Add(TapViewTC);
            termsLink.Children.Add(new Label
            {
                Text = "I Agree Terms And Conditions",
                VerticalOptions = LayoutOptions.Center,
                TextColor = FindResource<Color>("LabelTextDarkColor")
            });
            termsLink.Children.Add(new Label
            {
                Text = " - Read ",
                VerticalOptions = LayoutOptions.Center,
                TextColor = FindResource<Color>("LabelIconColor")
            });

            var termsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            termsRow.Children.Add(ChkTnC);
            termsRow.Children.Add(termsLink);

            BtnSignUp = new Button { Text = "Sign Up", IsEnabled = false };
            BtnSignUp.Clicked += BtnSignUp_Clicked;

            TapLogin = new TapGestureRecognizer();
            TapLogin.Tapped += TapLogin_Tapped;
            var loginLink = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 0),
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            loginLink.GestureRecognizers.Add(TapLogin);
            loginLink.Children.Add(new Label
            {
                Text = "I already have an account -",
                TextColor = Color.FromRgb(0x59, 0x47, 0x4B)
            });
            loginLink.Children.Add(new Label
            {
                Text = " Log In",
                TextColor = FindResource<Color>("LabelIconColor")
            });

            StackSignup = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 20),
                IsVisible = true,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            StackSignup.Children.Add(CreateEntryRow("\uEC8E", EntFirstName));
            StackSignup.Children.Add(LblEntFirstNameError);
            StackSignup.Children.Add(CreateEntryRow("    ", EntLastName));
            StackSignup.Children.Add(LblEntLastNameError);
            StackSignup.Children.Add(CreateEntryRow("\uEF12", EntEmail));
            StackSignup.Children.Add(LblEntEmailError);
            StackSignup.Children.Add(CreateEntryRow("\uEA3B", EntMobile));
            StackSignup.Children.Add(LblEntMobileError);
            StackSignup.Children.Add(CreateEntryRow("\uEF59", EntPassword));
            StackSignup.Children.Add(LblEntPasswordError);
            StackSignup.Children.Add(CreateEntryRow("\uEF59", EntConfirmPassword));
            StackSignup.Children.Add(LblEntConfirmPasswordError);
            StackSignup.Children.Add(termsRow);
            StackSignup.Children.Add(BtnSignUp);
            StackSignup.Children.Add(loginLink);

            // Verification code form
            var codeIcon = new Label
            {
                Text = "\uEEEB",
                FontSize = 22,
                Style = FindResource<Style>("LabelIcon"),
                FontFamily = FindResource<string>("IcoFont")
            };
            EntConfirmationCode = new Entry { Placeholder = "Enter Code Here", MaxLength = 10 };
            var codeRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            codeRow.Children.Add(codeIcon);
            codeRow.Children.Add(EntConfirmationCode);

            LblEntConfirmationCodeError = CreateErrorLabel();

            TapResendCode = new TapGestureRecognizer();
            var resendLabel = new Label
            {
                Text = "Resend Code",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 10, 0, 15),
                TextColor = FindResource<Color>("LabelTextDarkColor")
            };
            resendLabel.GestureRecognizers.Add(TapResendCode);

            BtnCodeSubmit = new Button { Text = "Verify Code", Margin = new Thickness(0, 30, 0, 0) };
            BtnCodeSubmit.Clicked += BtnCodeSubmit_Clicked;

            StackConfirmationCode = new StackLayout
            {
                IsVisible = false,
                Margin = new Thickness(20, 40, 20, 20),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            StackConfirmationCode.Children.Add(new Label
            {
                Text = "Enter verification code sent to your mobile number",
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20, 10, 20, 40),
                FontSize = 20,
                LineBreakMode = LineBreakMode.WordWrap
            });
            StackConfirmationCode.Children.Add(codeRow);
            StackConfirmationCode.Children.Add(LblEntConfirmationCodeError);
            StackConfirmationCode.Children.Add(resendLabel);
            StackConfirmationCode.Children.Add(BtnCodeSubmit);

            var formHost = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand };
            formHost.Children.Add(StackSignup);
            formHost.Children.Add(StackConfirmationCode);

            var scroll = new ScrollView
            {
                Margin = 0,
                Padding = 0,
                Content = formHost
            };
            Grid.SetRow(scroll, 0);
            contentGrid.Children.Add(scroll);

            // Footer
            TapOpenURL = new TapGestureRecognizer();
            TapOpenURL.Tapped += TapOpenURL_Tapped;
            var websiteLabel = new Label
            {
                Text = "Visit Website",
                TextColor = FindResource<Color>("LabelIconColor")
            };
            websiteLabel.GestureRecognizers.Add(TapOpenURL);

            var companyInfo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            companyInfo.Children.Add(new Label { Text = "Harbor Point Loyalty Co." });
            companyInfo.Children.Add(websiteLabel);

            var footerBar = new Grid
            {
                ColumnSpacing = 1,
                Padding = new Thickness(0, 5, 0, 10),
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = FindResource<Color>("PageFooterBarColor")
            };
            footerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            TapJoinNow = new TapGestureRecognizer();
            TapJoinNow.Tapped += TapJoinNow_Tapped;
            var joinIcon = CreateFooterIcon("\uEC8F");
            joinIcon.Margin = 0;
            joinIcon.Padding = 0;
            var joinText = CreateFooterText("Join Now", TapJoinNow);
            joinText.Padding = 0;
            var joinItem = CreateFooterItem(0, joinIcon, joinText);
            joinItem.Margin = 0;
            joinItem.Padding = 0;
            footerBar.Children.Add(joinItem);

            TapCallUs = new TapGestureRecognizer();
            TapCallUs.Tapped += TapCallUs_Tapped;
            footerBar.Children.Add(CreateFooterItem(1, CreateFooterIcon("\uEFBA"), CreateFooterText("Call Us", TapCallUs)));

            TapEmailUs = new TapGestureRecognizer();
            TapEmailUs.Tapped += TapEmailUs_Tapped;
            footerBar.Children.Add(CreateFooterItem(2, CreateFooterIcon("\uEF12"), CreateFooterText("Email", TapEmailUs)));

            var footer = new StackLayout
            {
                Padding = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(footer, 1);
            footer.Children.Add(companyInfo);
            footer.Children.Add(footerBar);
            contentGrid.Children.Add(footer);

            GridLoginPage.Children.Add(contentGrid);
            Content = GridLoginPage;
        }

        /// <summary>
        /// A missing key or a value of another type throws, so every key used here must exist in
        /// the app resources.
        /// </summary>
        private static T FindResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// The last-name row passes spaces instead of a glyph, so its entry lines up with the rows
        /// that have icons.
        /// </summary>
        private static StackLayout CreateEntryRow(string icon, Entry entry)
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            row.Children.Add(new Label
            {
                Text = icon,
                Style = FindResource<Style>("LabelEntryIcon"),
                FontFamily = FindResource<string>("IcoFont")
            });
            row.Children.Add(entry);
            return row;
        }

        /// <summary>
        /// Error labels start hidden and are indented 40 so they sit under the entry, past the
        /// icon.
        /// </summary>
        private static Label CreateErrorLabel()
        {
            return new Label
            {
                Padding = new Thickness(40, 0, 0, 0),
                IsVisible = false,
                Style = FindResource<Style>("LabelError")
            };
        }

        private static StackLayout CreateFooterItem(int column, Label icon, Label text)
        {
            var item = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(item, column);
            item.Children.Add(icon);
            item.Children.Add(text);
            return item;
        }

        private static Label CreateFooterIcon(string icon)
        {
            return new Label
            {
                Text = icon,
                TextColor = FindResource<Color>("PageFooterIconColor"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = FindResource<string>("IcoFont")
            };
        }

        /// <summary>
        /// The negative top margin pulls the text toward the icon above it, and only the text
        /// carries the tap.
        /// </summary>
        private static Label CreateFooterText(string text, TapGestureRecognizer tap)
        {
            var label = new Label
            {
                Text = text,
                FontSize = 11,
                TextColor = FindResource<Color>("PageFooterIconColor"),
                Margin = new Thickness(0, -5, 0, 0)
            };
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }
}
