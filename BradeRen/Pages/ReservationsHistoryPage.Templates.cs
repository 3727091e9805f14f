/*
 * Builds in code the visual templates for the reservations history page. One template is a banner
 * whose cached image binds to TopBannerURL and takes its height from the device idiom. The other
 * is a reservation card that lays bound fields out in a five-row, two-column grid inside a framed
 * ViewCell. CreateFieldRow supplies the repeated caption and value pairs, and GetResourceColor
 * resolves named colors from the page's resources first, then from the application's. The two
 * nested classes each hold a page reference and turn the matching factory's template into content.
 */
using Xamarin.Forms;  
using Xamarin.Essentials;  
using FFImageLoading.Forms;

namespace BradeRen.Pages
{
    public partial class ReservationsHistoryPage : ContentPage {  

        /// <summary>
        /// Each call to CreateContent on the returned template runs the factory again, so every
        /// item gets its own StackLayout and image rather than sharing views.
        /// </summary>
        private DataTemplate CreateTopBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var bannerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // Banner.jpg is shown while the bound URL loads, and DownsampleToViewSize decodes
                // the fetched image at the size of the view instead of the source size.
                var bannerImage = new CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("Banner.jpg"),
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                    DownsampleToViewSize = true
                };
                bannerImage.SetBinding(CachedImage.SourceProperty, "TopBannerURL");

                // Only phone and tablet set a height, 150 and 250. Any other idiom leaves
                // HeightRequest unset, so the image is sized by its source and the layout.
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone:
                        bannerImage.HeightRequest = 150;
                        break;
                    case TargetIdiom.Tablet:
                        bannerImage.HeightRequest = 250;
                        break;
                }

                bannerLayout.Children.Add(bannerImage);
                return bannerLayout;
            });
        }

        /// <summary>
        /// Produces a ViewCell per reservation whose labels bind by name to the item's properties,
        /// such as ReservationID, PNRNumber, CheckInDate and GuestMessage.
        /// </summary>
        private DataTemplate CreateReservationTemplate() {
            return new DataTemplate(() => {
                var grid = new Grid {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Margin = new Thickness(0)
                };
                // Rows in order are header, numbers and status, details, stay, and note. Their
                // fixed heights of 40 + 45 + 60 + 55 + 120 give the grid a 320-unit height that
                // content does not change.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
                // Two star columns of 0.50 each split the width evenly. On a 360-wide grid each
                // column gets 180.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });

                var reservationForLabel = new Label {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.White,
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    HeightRequest = 30,
                    Padding = new Thickness(10, 0, 0, 0),
                    BackgroundColor = GetResourceColor("ButtonBackgroundColor")
                };
                reservationForLabel.SetBinding(Label.TextProperty, "ReservationFor");
                var headerStack = new StackLayout {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        reservationForLabel,
                        new BoxView {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = GetResourceColor("ButtonBackgroundColor")
                        }
                    }
                };
                // This overload takes left, right, top and bottom with exclusive ends, so 0, 2, 0,
                // 1 spans both columns of row 0.
                grid.Children.Add(headerStack, 0, 2, 0, 1);

                var numbersStack = new StackLayout {
                    Margin = new Thickness(5, 0, 0, 10),
                    Children = {
                        CreateFieldRow("Request No. :", "ReservationID", LayoutOptions.StartAndExpand),
                        CreateFieldRow("CRS No.        :", "PNRNumber", LayoutOptions.StartAndExpand)
                    }
                };
                // The two-int overload takes column then row, placing this stack at column 0, row
                // 1.
                grid.Children.Add(numbersStack, 0, 1);

                var statusStack = new StackLayout {
                    Margin = new Thickness(0, 0, 10, 10),
                    Children = {
                        CreateFieldRow("Date :", "ReservationDate", LayoutOptions.EndAndExpand),
                        CreateFieldRow("Status :", "ReservationStatus", LayoutOptions.EndAndExpand)
                    }
                };
                // Column 1, row 1. EndAndExpand on the field rows pushes date and status toward
                // the right edge.
                grid.Children.Add(statusStack, 1, 1);

                var propertyNameLabel = new Label {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 16
                };
                propertyNameLabel.SetBinding(Label.TextProperty, "PropertyName");
                var detailsStack = new StackLayout {
                    Margin = new Thickness(5, 0, 5, 10),
                    Children = {
                        new Label {
                            FontSize = 16,
                            FontAttributes = FontAttributes.Bold,
                            Text = "Reservation Details",
                            HorizontalOptions = LayoutOptions.Start,
                            TextColor = GetResourceColor("NavigationBarColor")
                        },
                        new BoxView {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.Black
                        },
                        propertyNameLabel
                    }
                };
                // Spans both columns of row 2, so the property name can use the full card width.
                grid.Children.Add(detailsStack, 0, 2, 2, 3);

                var stayStack = new StackLayout {
                    Margin = new Thickness(5, 5, 0, 10),
                    Children = {
                        CreateFieldRow("Check In Date :", "CheckInDate", LayoutOptions.StartAndExpand),
                        CreateFieldRow("No. Of People :", "NoOfPeople", LayoutOptions.StartAndExpand)
                    }
                };
                // Column 0, row 3, beside the days stack in column 1.
                grid.Children.Add(stayStack, 0, 3);

                var daysStack = new StackLayout {
                    Margin = new Thickness(5, 5, 10, 10),
                    Children = {
                        CreateFieldRow("No. Of Days :", "NoOfDays", LayoutOptions.EndAndExpand)
                    }
                };
                grid.Children.Add(daysStack, 1, 3);

                var guestMessageLabel = new Label { FontSize = 14 };
                guestMessageLabel.SetBinding(Label.TextProperty, "GuestMessage");
                var noteStack = new StackLayout {
                    Margin = new Thickness(5, 0, 5, 10),
                    Children = {
                        CreateFieldRow("Voucher Use  :", "VoucherName", LayoutOptions.StartAndExpand),
                        new Label {
                            FontSize = 16,
                            FontAttributes = FontAttributes.Bold,
                            Margin = new Thickness(0, 10, 0, 0),
                            Text = "Note",
                            HorizontalOptions = LayoutOptions.Start,
                            TextColor = GetResourceColor("NavigationBarColor")
                        },
                        new BoxView {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.Black
                        },
                        guestMessageLabel
                    }
                };
                // Row 4 spans both columns and holds the voucher row plus the note. A long guest
                // message still gets only this row's 120 units.
                grid.Children.Add(noteStack, 0, 2, 4, 5);

                // Padding of 1 leaves a one-unit edge of the frame's background color around the
                // grid.
                var frame = new Frame {
                    CornerRadius = 3f,
                    Margin = new Thickness(5, 4, 5, 9),
                    Padding = new Thickness(1),
                    HasShadow = true,
                    BackgroundColor = GetResourceColor("FrameVoucherBackgroundColor"),
                    Content = grid
                };

                // ListView item templates must produce a Cell, so the frame is wrapped in a
                // ViewCell.
                return new ViewCell { View = frame };
            });
        }

        /// <summary>
        /// Returns a horizontal row of a bold fixed caption followed by a label bound to
        /// bindingPath, both at font size 14. The caller's horizontalOptions decides whether the
        /// row hugs the start or the end of its column.
        /// </summary>
        private static StackLayout CreateFieldRow(string caption, string bindingPath, LayoutOptions horizontalOptions) {
            var valueLabel = new Label {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End
            };
            valueLabel.SetBinding(Label.TextProperty, bindingPath);
            return new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = horizontalOptions,
                Children = {
                    new Label {
                        FontSize = 14,
                        FontAttributes = FontAttributes.Bold,
                        Text = caption
                    },
                    valueLabel
                }
            };
        }

        private Color GetResourceColor(string key) {
            // Page resources are checked first, so a page-level entry with the same key overrides
            // the application's.
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return (Color)value;
            }
            // If the key is absent here too, the dictionary indexer throws, and a value that is
            // not a Color fails the cast.
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Wraps the banner factory. root must be set before LoadDataTemplate is called, and each
        /// call builds a new template and new content.
        /// </summary>
        private sealed class CarouselItemTemplate
        {
            internal object[] parentValues;
            internal ReservationsHistoryPage root;

            internal object LoadDataTemplate()
            {
                return root.CreateTopBannerTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Same as the banner wrapper, but produces a reservation card ViewCell from
        /// CreateReservationTemplate.
        /// </summary>
        private sealed class ReservationItemTemplate
        {
            internal object[] parentValues;
            internal ReservationsHistoryPage root;

            internal object LoadDataTemplate()
            {
                return root.CreateReservationTemplate().CreateContent();
            }
        }
    }
}
