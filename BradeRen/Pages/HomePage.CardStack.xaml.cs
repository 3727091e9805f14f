/*
 * Shows the signed-in user's membership cards in three swipeable stacks (active, closed and other)
 * and reloads them from the account service whenever the page appears or the user retries.
 * GetAccountDetails fetches the details, makes the page its own binding context, refills the three
 * observable collections that the stacks bind to, and switches the loading, error and retry views
 * to match. Cards advance through taps on a card, a double tap on the active stack, or the three
 * load-more commands; each calls SwipeNextItem on the matching stack. The constructor must build
 * the views and commands before the first load, which it starts on the main thread.
 */
using FFImageLoading.Forms;
using Newtonsoft.Json;
using BradeRen.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\HomePage.xaml")]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Getter-only, so it can be set only in the constructor; running it advances the active
        /// stack by one card. The sibling commands below do the same for the closed and other
        /// stacks.
        /// </summary>
        public Command LoadMoreItemsCommand_Active_Cards { get; }//To Facilitate the endless swap
        /// <summary>
        /// Bound by the page once GetAccountDetails sets BindingContext to this page;
        /// GetAccountDetails clears and refills it when the service returns active cards.
        /// </summary>
        public ObservableCollection<MemberCards> Active_Cards { get; set; } = new ObservableCollection<MemberCards>();//Collection of Active

        public Command LoadMoreItemsCommand_Closed_Cards { get; }//To Facilitate the endless swap
        public ObservableCollection<MemberCards> Closed_Cards { get; set; } = new ObservableCollection<MemberCards>();//Collection of Closed

        public Command LoadMoreItemsCommand_Other_Cards { get; }//To Facilitate the endless swap
        public ObservableCollection<MemberCards> Other_Cards { get; set; } = new ObservableCollection<MemberCards>();//Collection of Other

        #region CONSTRUCTORS
        /// <summary>
        /// InitializeComponent must run first, because every later step reaches named elements such
        /// as CardStack_Active_Cards that it creates.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();

            // Passing the factory rather than a built view makes the stack call
            // CreateActiveCardView once per card, so each card gets its own view tree bound to its
            // own MemberCards item. Only the active stack gets its template here.
            CardStack_Active_Cards.ItemTemplate = new DataTemplate(CreateActiveCardView);

            LoadMoreItemsCommand_Active_Cards = new Command( () =>
			{
				CardStack_Active_Cards.SwipeNextItem();
			});

            LoadMoreItemsCommand_Closed_Cards = new Command(() => {

                CardStack_Closed_Cards.SwipeNextItem();
            });

            LoadMoreItemsCommand_Other_Cards = new Command(() => {

                CardStack_Other_Cards.SwipeNextItem();
            });

            // A double tap, not a single one, so it does not fire on the same tap that
            // GrdTapCard_Tapped handles inside each card; GO_NEXT acts only when the parameter is
            // "forward".
            TapGestureRecognizer swipeGesture = new TapGestureRecognizer();
            swipeGesture.NumberOfTapsRequired = 2;
            swipeGesture.CommandParameter = "forward";
            swipeGesture.Tapped += GO_NEXT;
            CardStack_Active_Cards.GestureRecognizers.Add(swipeGesture);

            // Sets the preference, pushes the walkthrough without awaiting it when the tour has
            // not been shown, then loads the cards. OnAppearing also calls GetAccountDetails, so
            // the first display can load twice; each load clears a list before refilling it.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                Preferences.Set("ShowStart", true);

                if (!Settings.IsTourShown) Navigation.PushAsync(new Walkthrough());

                await GetAccountDetails();
            });
		}
        #endregion

        #region ACTIVE CARD TEMPLATE
        /// <summary>
        /// Builds one card: a rounded 180-high frame around a grid whose image fills all three
        /// rows, with the name over row 1 and a number/expiry strip in row 2. All bindings resolve
        /// against the MemberCards item the stack assigns.
        /// </summary>
        View CreateActiveCardView()
        {
            var cardPancake = new PancakeView
            {
                Margin = new Thickness(35, 0, 44, 15),
                Padding = new Thickness(0),
                CornerRadius = 15,
                HeightRequest = 180
            };

            // Looks up colorWhite in the page resources first, then in the application resources.
            // If neither holds it, the frame keeps its default background.
            if (Resources.TryGetValue("colorWhite", out var white) || (Application.Current != null && Application.Current.Resources.TryGetValue("colorWhite", out white)))
            {
                cardPancake.BackgroundColor = (Color)white;
            }

            // Star rows split the height 0.30/0.40/0.30, so a 180 card gives roughly 54, 72 and 54
            // before margins.
            var grdTapCard = new Grid
            {
                BackgroundColor = Color.FromHex("#F4EEEE"),
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.30, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.40, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.30, GridUnitType.Star) }
                }
            };
            // ClassId carries the card's UserCardID, which GrdTapCard_Tapped compares to pick the
            // stack to advance.
            grdTapCard.SetBinding(Element.ClassIdProperty, "UserCardID");

            var tapCard = new TapGestureRecognizer();
            tapCard.Tapped += GrdTapCard_Tapped;
            grdTapCard.GestureRecognizers.Add(tapCard);

            var cardImage = new CachedImage
            {
                LoadingPlaceholder = "Banner.jpg",
                DownsampleToViewSize = true,
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(cardImage, 0);
            Grid.SetColumn(cardImage, 0);
            // Spanning all three rows makes the image a full-card background behind the labels
            // added after it.
            Grid.SetRowSpan(cardImage, 3);
            cardImage.SetBinding(CachedImage.SourceProperty, "CardImgURL");
            grdTapCard.Children.Add(cardImage);

            var lblNameOnCard = new Label
            {
                TextColor = Color.FromHex("#6D6D6E"),
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = 16,
                Margin = new Thickness(15, 0, 0, 0)
            };
            Grid.SetRow(lblNameOnCard, 1);
            lblNameOnCard.SetBinding(Label.TextProperty, "NameOnCard");
            grdTapCard.Children.Add(lblNameOnCard);

            var lblCardNo = new Label
            {
                TextColor = Color.White,
                FontSize = 16,
                HeightRequest = 30
            };
            Grid.SetColumn(lblCardNo, 0);
            lblCardNo.SetBinding(Label.TextProperty, "CardNo");

            var lblValidTill = new Label
            {
                Text = "VALID TILL",
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 10,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            Grid.SetColumn(lblValidTill, 1);

            var lblCardExpiry = new Label
            {
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 16,
                HeightRequest = 30,
                WidthRequest = 85
            };
            Grid.SetColumn(lblCardExpiry, 2);
            lblCardExpiry.SetBinding(Label.TextProperty, "CardExpiry");

            // Columns split the strip 0.65/0.15/0.20 between the card number, the fixed "VALID
            // TILL" caption and the bound expiry date.
            var grdCardDetails = new Grid
            {
                Margin = new Thickness(15, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.65, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.20, GridUnitType.Star) }
                }
            };
            grdCardDetails.Children.Add(lblCardNo);
            grdCardDetails.Children.Add(lblValidTill);
            grdCardDetails.Children.Add(lblCardExpiry);

            var stackCardDetails = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex("#59141414"),
                HeightRequest = 35
            };
            stackCardDetails.Children.Add(grdCardDetails);

            var stackFooter = new StackLayout();
            Grid.SetRow(stackFooter, 2);
            stackFooter.Children.Add(stackCardDetails);
            grdTapCard.Children.Add(stackFooter);

            cardPancake.Content = grdTapCard;

            return cardPancake;
        }
        #endregion

        #region PAGE ON APPEARING
        /// <summary>
        /// base.OnAppearing runs first. Then the internet check is awaited and its result is not
        /// used before the reload. Because the method is async void, an exception from either await
        /// is not returned to a caller.
        /// </summary>
        protected override async void OnAppearing()
		{
			base.OnAppearing();

            await SD.AppEngine.InternetIsAvailableAsync();

            // Waiting on both tasks makes the reload take at least 300 ms even when the fetch
            // returns sooner.
            await Task.WhenAll(GetAccountDetails(), Task.Delay(300));
        }
        #endregion

        #region TAP GESTURE TO RUN THE CAROUSEL
        /// <summary>
        /// The sender is the card grid, since the recognizer is attached to grdTapCard. The three
        /// checks are separate ifs, so a ClassId equal to more than one SD value advances each
        /// matching stack, and one equal to none does nothing.
        /// </summary>
        async void GrdTapCard_Tapped(object sender, EventArgs e)
        {
            if (((Grid)sender).ClassId == SD._active)
            {
                CardStack_Active_Cards.SwipeNextItem();
            }

            if (((Grid)sender).ClassId == SD._closed)
            {
                CardStack_Closed_Cards.SwipeNextItem();
            }

            if (((Grid)sender).ClassId == SD._other)
            {
                CardStack_Other_Cards.SwipeNextItem();
            }
        }
        #endregion

        #region BOTH METHODS FOR AUTO AND MANUAL SWIPE TAP-GESTURE
        async void GO_NEXT(object sender, TappedEventArgs e)
        {
            // The parameter comes from the CommandParameter set in the constructor. Calling Equals
            // on the literal yields false, not an exception, when the parameter is null.
            if ("forward".Equals(e.Parameter))
            {
                CardStack_Active_Cards.SwipeNextItem();
            }
        }
        #endregion

        #region GET DATA FOR ACCOUNT
        /// <summary>
        /// Setting the binding context to the page lets the XAML bindings reach the three
        /// collections and commands. A null result from GetUserDetails leaves every view as it was.
        /// </summary>
        public async Task GetAccountDetails()
        {
            this.BindingContext = this;

            var Userdetails1 = await AppEngineProvider.Instance.GetUserDetails();

            if (Userdetails1 != null)
            {
                // A false CardStatus shows the error view and retry button, but a non-empty list
                // handled below hides them again.
                if (Userdetails1.CardStatus == false)
                {
                    GridLoading.IsVisible = false;
                    errorMessage.IsVisible = true;
                    currentError = Error.Found;
                    BtnTryAgain.IsVisible = true;
                }

                if (Userdetails1.Result.Active_Cards == null && Userdetails1.Result.Closed_Cards == null && Userdetails1.Result.Other_Cards == null)
                {
                    await DisplayAlert("Error", "Should not reach here at all costs Card are nulls", "Ok");
                }

                // Null lists count as zero here, so the all-null case above also ends in this
                // error state after its alert.
                if ((Userdetails1.Result.Active_Cards?.Count ?? 0) == 0 && (Userdetails1.Result.Closed_Cards?.Count ?? 0) == 0 && (Userdetails1.Result.Other_Cards?.Count ?? 0) == 0)
                {
                    GridLoading.IsVisible = false;
                    errorMessage.IsVisible = true;
                    currentError = Error.Found;
                    BtnTryAgain.IsVisible = true;
                }

                // Steps run in order, so later branches override earlier ones. For example, with
                // no active cards and two closed ones, the else shows errorMessage, then the
                // closed branch hides it and shows StackClosed.
                if (Userdetails1.Result.Active_Cards != null && Userdetails1.Result.Active_Cards.Count > 0 )
                {
                    Active_Cards.Clear();

                    StackActive.IsVisible = true;

                    GridLoading.IsVisible = false;

                    // NotFound is the value used whenever cards are shown; Found is set when the
                    // error view is shown.
                    currentError = Error.NotFound;

                    BtnTryAgain.IsVisible = false;

                    errorMessage.IsVisible = false;

                    BtnViewParticipating.BindingContext = Userdetails1.Result.AllcardList;

                    foreach (var item in Userdetails1.Result.Active_Cards)
                    {
                        // Copies each service card into a new MemberCards item, putting the image
                        // in CardImgURL, the property the active template binds.
                        Active_Cards.Add(new MemberCards()
                        {
                            UserCardID = item.UserCardID,
                            CardStatus = item.CardStatus,
                            NameOnCard = item.NameOnCard,
                            CardNo = item.CardNo,
                            CardValidTill = item.CardValidTill,
                            CardImage = item.CardImage,
                            CardImgURL = item.CardImage,
                            Username = item.Username,
                            Password = item.Password,
                            UserPin = item.UserPin,
                            BusinessName = item.BusinessName,
                            CardExpiry = item.CardExpiry
                        });
                    }
                }
                else
                {
                    errorMessage.IsVisible = true;
                    StackActive.IsVisible = false;
                }


                if (Userdetails1.Result.Closed_Cards != null && Userdetails1.Result.Closed_Cards.Count > 0)
                {
                    StackClosed.IsVisible = true;

                    Closed_Cards.Clear();

                    GridLoading.IsVisible = false;

                    currentError = Error.NotFound;

                    BtnTryAgain.IsVisible = false;

                    errorMessage.IsVisible = false;

                    btnViewRedeemed.BindingContext = Userdetails1.Result.AllcardList;

                    foreach (var item in Userdetails1.Result.Closed_Cards)
                    {
                        // Closed cards put the image in ClosedCardImgURL instead of CardImgURL.
                        Closed_Cards.Add(new MemberCards()
                        {
                            UserCardID = item.UserCardID,
                            CardStatus = item.CardStatus,
                            NameOnCard = item.NameOnCard,
                            CardNo = item.CardNo,
                            CardValidTill = item.CardValidTill,
                            CardImage = item.CardImage,
                            ClosedCardImgURL = item.CardImage,
                            Username = item.Username,
                            Password = item.Password,
                            UserPin = item.UserPin,
                            BusinessName = item.BusinessName,
                            CardExpiry = item.CardExpiry
                        });

                    }
                }

                if (Userdetails1.Result.Other_Cards != null && Userdetails1.Result.Other_Cards.Count > 0)
                {
                    StackOther.IsVisible = true;

                    GridLoading.IsVisible = false;

                    currentError = Error.NotFound;

                    BtnTryAgain.IsVisible = false;

                    errorMessage.IsVisible = false;

                    Other_Cards.Clear();

                    BtnViewNetwork.BindingContext = Userdetails1.Result.AllcardList;
                   
                    foreach (var item in Userdetails1.Result.Other_Cards)
                    {
                        // Other cards put the image in OtherCardImgURL.
                        Other_Cards.Add(new MemberCards()
                        {
                            UserCardID = item.UserCardID,
                            CardStatus = item.CardStatus,
                            NameOnCard = item.NameOnCard,
                            CardNo = item.CardNo,
                            CardValidTill = item.CardValidTill,
                            CardImage = item.CardImage,
                            OtherCardImgURL = item.CardImage,
                            Username = item.Username,
                            Password = item.Password,
                            UserPin = item.UserPin,
                            BusinessName = item.BusinessName,
                            CardExpiry = item.CardExpiry
                        });
                    }
                }
            }
        }
        #endregion

        #region BUTTON EVENTS
        async void BtnViewParticipating_Clicked(object sender, EventArgs e)
        {
            // Each click creates and pushes a new MemberCards_View; all three buttons open the
            // same page type.
            await Navigation.PushAsync((Page)Activator.CreateInstance(typeof(MemberCards_View)));
        }

        async void btnViewRedeemed_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync((Page)Activator.CreateInstance(typeof(MemberCards_View)));
        }

        async void BtnViewNetwork_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync((Page)Activator.CreateInstance(typeof(MemberCards_View)));
        }
        #endregion 

        #region AGAIN BUTTON CLICKED TO RELOAD IF NOTHING IS FOUND ON HOME PAGE
        async void BtnTryAgain_Clicked(object sender, EventArgs e)
        {
            // Same reload as OnAppearing, kept to at least 300 ms by the parallel delay.
            await Task.WhenAll(GetAccountDetails(), Task.Delay(300));
        }
        #endregion


        #region = ENUM TO DISPLAY WHATS IS AVAILABLE FOR <----NOT FOUND---->  AND <----FOUND----> FOR MY CARD(S)
        /// <summary>
        /// Tracks the page's display state: Found while the error view is shown, NotFound while
        /// cards are shown.
        /// </summary>
        enum Error
        {
            NotFound,
            Found
        }

        /// <summary>
        /// Written only in GetAccountDetails; its starting value is NotFound, the enum default.
        /// </summary>
        Error currentError;
        #endregion

    }
}
