/*
 * Code-behind for a navigation bar view that has two alternative layouts: one with a search entry
 * and one with like/share buttons, selected by LikeShareMode. Each property setter writes straight
 * into the named XAML controls, so the controls must exist before any setter runs. The left button
 * image depends on both NavigationStyle and SideMenu. A left-button tap either navigates back
 * through the page's view model or raises LeftButtonClicked. The right button opens an inline
 * search entry, which collapses and clears itself when the inner search bar loses focus.
 */
using System;
using Acr.UserDialogs;
using iRecycle.Resources;
using iRecycle.ViewModels;
using Wapps.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace iRecycle.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar
    {
        /// <summary>
        /// Backs LikeShareMode: true shows BarWithoutSearch (like/share), false shows
        /// BarWithSearch.
        /// </summary>
        bool _likeShareMode;
        System.Windows.Input.ICommand _commandLike;
        System.Windows.Input.ICommand _commandShare;
        ToolbarItem _rightItemShare;
        ToolbarItem _rightItemLike;
        bool _sideMenu;
        NavigationBarStyle _style;
        Color titlePageTextColor;
        ToolbarItem _rightItem;

        public event Action LeftButtonClicked;

        public bool LikeShareMode {
            get { return _likeShareMode; }
            set {
                _likeShareMode = value;
                RefreshNavigationBar();
            }
        }

        public System.Windows.Input.ICommand CommandLike {
            get {
                return _commandLike;
            }
            set {
                _commandLike = value;
            }
        }

        public System.Windows.Input.ICommand CommandShare {
            get {
                return _commandShare;
            }
            set {
                _commandShare = value;
            }
        }

        /// <summary>
        /// The value must be non-null because its Icon and Text are read at once; only those two
        /// are copied, and the button runs CommandShare instead of the item's own command.
        /// </summary>
        public ToolbarItem RightItemShare {
            get {
                return _rightItemShare;
            }
            set {
                _rightItemShare = value;
                BtnRightShare.Image = _rightItemShare.Icon;
                BtnRightShare.Text = _rightItemShare.Text;
                BtnRightShare.Command = new Command(RunCommandShare);
                // Makes the share button fully opaque once an item is assigned.
                BtnRightShare.Opacity = 1;
            }
        }

        /// <summary>
        /// Same pattern as RightItemShare: the button runs CommandLike, which is read at tap time,
        /// so it can be assigned after this property.
        /// </summary>
        public ToolbarItem RightItemLike {
            get {
                return _rightItemLike;
            }
            set {
                _rightItemLike = value;
                BtnRightLike.Image = _rightItemLike.Icon;
                BtnRightLike.Text = _rightItemLike.Text;
                BtnRightLike.Command = new Command(RunCommandLike);
                BtnRightLike.Opacity = 1;
            }
        }


        /// <summary>
        /// Besides the icon, this flag changes BackButton_Clicked from navigating back to raising
        /// LeftButtonClicked.
        /// </summary>
        public bool SideMenu {
            get {
                return _sideMenu;
            }
            set {
                _sideMenu = value;
                RefreshLeftButton();
            }
        }

        public Color TitlePageTextColor {
            get { return titlePageTextColor; }
            set {
                titlePageTextColor = value;
                RefreshTitle();
            }
        }

        public NavigationBarStyle NavigationStyle {
            get { return _style; }
            set {
                _style = value;
                RefreshLeftButton();
            }
        }

        /// <summary>
        /// The right button always toggles the search entry; the assigned item supplies only its
        /// icon and text.
        /// </summary>
        public ToolbarItem RightItem {
            get {
                return _rightItem;
            }
            set {
                _rightItem = value;
                BtnRight.Image = _rightItem.Icon;
                BtnRight.Text = _rightItem.Text;
                BtnRight.Command = new Command(VisibilityChangeSearchBar);
                BtnRight.Opacity = 1;
            }
        }

        ContentPageBase Page { get; set; }

        /// <summary>
        /// InitializeComponent must come first, since NavigationStyle's setter and the following
        /// lines touch named controls. With SideMenu still false, the Light style gives both left
        /// buttons "ic_back_light".
        /// </summary>
        public NavigationBar(ContentPageBase page)
        {
            InitializeComponent();

            BarWithSearch.IsVisible = true;
            BarWithoutSearch.IsVisible = false;
            NavigationStyle = NavigationBarStyle.Light;

            Page = page;

            SearchBarEntry.IsVisible = false;
            // The background colour is copied once here, so later changes to the bar's
            // BackgroundColor do not reach the entry.
            SearchBarEntry.BackgroundColor = this.BackgroundColor;

            // Losing focus on the inner search bar is what collapses the search UI again.
            customeSearchBar.Unfocused += SearchBarEntry_Unfocused;
        }

        /// <summary>
        /// On a Settings page whose location check fails, the tap shows an alert and stays on the
        /// page. Any other view model navigates back at once.
        /// </summary>
        void BackButton_Clicked(object sender, EventArgs e)
        {

            if (!SideMenu)
            {
                var SettingsViewModelEvaluation = Page.ViewModel as SettingsViewModel;

                if (SettingsViewModelEvaluation != null)
                {
                    if (SettingsViewModelEvaluation.IsValidLocationSelected())
                    {
                        Page.ViewModel?.NavigateBack();
                    }
                    else
                    {
                        // The alert is dispatched to the main thread and not awaited, so the
                        // handler returns straight away.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            UserDialogs.Instance.AlertAsync(AppResources.Settings_FailLocation, "Settings");
                        });
                    }
                }
                else
                {
                    Page.ViewModel?.NavigateBack();
                }
            }
            else
            {
                LeftButtonClicked?.Invoke();                    
            }
        }

        /// <summary>
        /// Four combinations: Dark gives the white back icon or the dark menu icon, and any other
        /// style gives the light variants. Both left buttons always get the same image.
        /// </summary>
        void RefreshLeftButton()
        {
            if (NavigationStyle == NavigationBarStyle.Dark)
            {
                if (SideMenu)
                {
                    BtnLeft.Image = "ic_menu_dark";
                    BtnLeftTwo.Image = "ic_menu_dark";
                }
                else
                {
                    BtnLeft.Image = "ic_back_white";
                    BtnLeftTwo.Image = "ic_back_white";
                }
            }
            else
            {
                if (SideMenu)
                {
                    BtnLeft.Image = "ic_menu_light";
                    BtnLeftTwo.Image = "ic_menu_light";
                }
                else
                {
                    BtnLeft.Image = "ic_back_light";
                    BtnLeftTwo.Image = "ic_back_light";
                }
            }
        }

        void RefreshTitle()
        {
            TitlePageLabel.TextColor = TitlePageTextColor;
            TitlePageLabelTwo.TextColor = TitlePageTextColor;
        }

        /// <summary>
        /// The two bar layouts are mutually exclusive.
        /// </summary>
        void RefreshNavigationBar()
        {
            if(LikeShareMode)
            {
                BarWithSearch.IsVisible = false;
                BarWithoutSearch.IsVisible = true;
            }
            else
            {
                BarWithSearch.IsVisible = true;
                BarWithoutSearch.IsVisible = false;
            }
        }

        /// <summary>
        /// Passes null as the command parameter; the like handler does the same.
        /// </summary>
        void RunCommandShare(){
            CommandShare.Execute(null);
        }

        void RunCommandLike() {
            CommandLike.Execute(null);
        }

        /// <summary>
        /// The width is read at tap time, so the entry spans the current bar width minus 60. The
        /// right button and title are hidden while searching. The final focus goes to the inner
        /// search bar so that its later unfocus ends the search.
        /// </summary>
        void VisibilityChangeSearchBar()
        {
            SearchBarEntry.Focus();
            SearchBarEntry.WidthRequest = this.Width - 60;
            SearchBarEntry.IsVisible = true;
            BtnRight.IsVisible = false;
            TitlePageLabel.IsVisible = false;
            customeSearchBar.Focus();
        }

        /// <summary>
        /// Clearing the text means a reopened search starts empty.
        /// </summary>
        void SearchBarEntry_Unfocused(object sender, FocusEventArgs e)
        {
            SearchBarEntry.IsVisible = false;
            BtnRight.IsVisible = true;
            TitlePageLabel.IsVisible = true;
            customeSearchBar.Text = String.Empty;
        }
    }
}
