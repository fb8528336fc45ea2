/*
 * Shows one recycling center and acts on it. Loaded reads the center, which is required, and an
 * optional material from InputArgs. Each OnAppearing then refreshes the favourite flag and fetches
 * the center's details through RecyclingLocationsService, so Loaded must run first. The commands
 * use RecyclingCenter and RecyclingCenterDetail to toggle a favourites list stored as JSON in
 * preferences, open Google Maps directions, dial the phone, open the center's URL, or share text
 * with an Earth911 search link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.Services;
using iRecycle.ViewModels.Common;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace iRecycle.ViewModels
{
    public class RecyclingCenterViewModel : ViewModelBase
    {
        private RecyclingCenter recyclingCenter;
        private RecyclingCenterDetail recyclingCenterDetail;
        private string materialName;
        private bool isLike;
        public RecyclingCenterViewModel()
        {

        }
        /// <summary>
        /// Throws when the RecyclingCenter argument is absent. MaterialName is set here only if a
        /// MaterialModel was passed; otherwise LoadReciclingCenterDetail fills it from the details.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
            if (InputArgs is null || !InputArgs.ContainsKey("RecyclingCenter"))
            {
                throw new System.Exception("No RecyclingCenter in Arguments");
            }
            RecyclingCenter = (RecyclingCenter)InputArgs["RecyclingCenter"];
            if (InputArgs.TryGetValue("MaterialModel", out object materialModel)) {
                MaterialName = ((MaterialModel)materialModel).Name;
            }
        }
        public override void OnAppearing()
        {
            base.OnAppearing();

            // The call is async void and not awaited, so OnAppearing returns at once and the
            // detail properties change later, when the fetch completes.
            LoadReciclingCenterDetail();
        }
        public string MaterialName { get { return materialName; } set { SetProperty(ref materialName, value); }  }
        public RecyclingCenter RecyclingCenter { get { return recyclingCenter; } set { SetProperty(ref recyclingCenter, value); }  }
        public RecyclingCenterDetail RecyclingCenterDetail { get { return recyclingCenterDetail; } set { SetProperty(ref recyclingCenterDetail, value); } }
        public bool IsLikePage { get { return isLike; } set { SetProperty(ref isLike, value); } }
        /// <summary>
        /// Each read of a command property builds a new Command instance.
        /// </summary>
        public ICommand ShowListCommand { get { return new Command(() => DoShowList()); } }
        public ICommand LikeCommand { get { return new Command(() => DoLike()); } }
        public ICommand ShowPathCommand { get { return new Command(() => DoShowPath()); } }
        public ICommand PhoneCallCommand { get { return new Command(() => DoPhoneCall()); } }
        public ICommand OpenURICommand { get { return new Command(() => DoOpenURI()); } }
        public ICommand ShareCommand { get { return new Command(() => DoShare()); } }
        
        /// <summary>
        /// A null result is replaced by an empty RecyclingCenterDetail, so the member reads that
        /// follow do not hit null. The fallback material name is the first entry of MaterialsList,
        /// or null when that list is null or empty.
        /// </summary>
        private async void LoadReciclingCenterDetail()
        {
            IsLikePage = IsLike();
            RecyclingCenterDetail results = await ExecuteOrDisplayError(() => RecyclingLocationsService.GetLocationDetailsAsync(recyclingCenter.LocationId));
            RecyclingCenterDetail = results ?? new RecyclingCenterDetail();
            if (string.IsNullOrEmpty(MaterialName)) {
                MaterialList materialList = RecyclingCenterDetail.MaterialsList?.FirstOrDefault();
                MaterialName = materialList?.Name;
            }
        }
        private void DoShowList()
        {
            Dictionary<string, object> args = new Dictionary<string, object>() { { "RecyclingCenterDetail", RecyclingCenterDetail } };
            NavigateTo<MaterialsAcceptedListViewModel>(args);
        }
        /// <summary>
        /// Toggles favourite status by LocationId in the JSON list stored in preferences and writes
        /// the whole list back. For example, with stored centers A and B, liking B removes every
        /// entry with B's id and sends "ic_favorite_white", while liking C appends it and sends
        /// "ic_favorite_red". IsLikePage is not changed here.
        /// </summary>
        private void DoLike()
        {
            List<RecyclingCenter> list = new List<RecyclingCenter>();
            string stringValue = UsingPreferencesHelper.RecyclingCenterList;
            if (!string.IsNullOrEmpty(stringValue))
            {
                list = JsonConvert.DeserializeObject<List<RecyclingCenter>>(stringValue);
            }

            bool anyValue = list.Any(obj => obj.LocationId == RecyclingCenter.LocationId);//Search object
            if (!anyValue)//Don't Exist Object
            {
                list.Add(RecyclingCenter);
                MessagingCenter.Send(this, "Hi", "ic_favorite_red");
            }
            else//Exist object
            {
                list.RemoveAll(x => x.LocationId == RecyclingCenter.LocationId);
                MessagingCenter.Send(this, "Hi", "ic_favorite_white");
            }
            UsingPreferencesHelper.RecyclingCenterList = JsonConvert.SerializeObject(list);
        }
        /// <summary>
        /// Picks the trip origin from the CurrentLocation preference: 0 is the device position, 1
        /// the saved home coordinates and 2 the saved work coordinates. Any other value leaves
        /// location null.
        /// </summary>
        private async void DoShowPath()
        {
            Location location = null;
            switch (UsingPreferencesHelper.CurrentLocation)
            {

                case 0://Curent
                    location = await LocationHelper.GetLocation();
                    break;
                case 1://Home
                    location = new Location(UsingPreferencesHelper.HomeLatitude, UsingPreferencesHelper.HomeLongitude);
                    break;
                case 2://Work
                    location = new Location(UsingPreferencesHelper.WorkLatitude, UsingPreferencesHelper.WorkLongitude);
                    break;
                default:
                    break;
            }

            // The en-US culture with "F6" keeps a dot as the decimal separator on any device
            // culture, so 40.7128 becomes "40.712800" rather than "40,712800".
            var cultureUS = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            var origenlatitude = location.Latitude.ToString("F6", cultureUS);
            var origenlongitude = location.Longitude.ToString("F6", cultureUS);
            var destinolatitude = RecyclingCenter.Latitude.ToString("F6", cultureUS);
            var destinolongitude = RecyclingCenter.Longitude.ToString("F6", cultureUS);

            // The origin is wrapped in parentheses and the destination is not; both go unchanged
            // into the query string.
            string origen = $"({origenlatitude},{origenlongitude})";
            string destino = $"{destinolatitude},{destinolongitude}";
            string key = "driving";

            Device.OpenUri(new Uri($"https://www.google.com/maps/dir/?api=1&origin={origen}&destination={destino}&travelmode={key}"));
        }
        /// <summary>
        /// The dialer call runs only when Phone is non-empty and is queued to the main thread. Each
        /// exception is caught and dropped, so a failed call shows nothing to the user.
        /// </summary>
        private void DoPhoneCall()
        {
            if (RecyclingCenterDetail.Phone != null && RecyclingCenterDetail.Phone.Length > 0) {
                string phoneNumber = RecyclingCenterDetail.Phone; 
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        PhoneDialer.Open(phoneNumber);
                    }
                    catch (ArgumentNullException)
                    {
                        // Number was null or white space
                    }
                    catch (FeatureNotSupportedException)
                    {
                        // Phone Dialer is not supported on this device.
                    }
                    catch (Exception)
                    {
                        // Other error has occurred.
                    }
                });
            }            
        }
        private void DoOpenURI()
        {
            // The Uri constructor throws UriFormatException when URL is relative or malformed, so
            // only an absolute address opens.
            if (RecyclingCenterDetail.URL != null && RecyclingCenterDetail.URL.Length > 0) {
                Device.OpenUri(new Uri(RecyclingCenterDetail.URL));
            }
        }
        /// <summary>
        /// Builds the Earth911 search link. The material, province, city and region are
        /// URL-encoded, so "Motor Oil" becomes "Motor+Oil". The postal code is used raw for both
        /// "where" and "postal_code", and the coordinates use the invariant culture. The shared
        /// text has three lines: the description, the formatted address and the link. The title
        /// falls back to "" when Description is null.
        /// </summary>
        private async void DoShare()
        {
            string locationid = RecyclingCenter.LocationId;
            string what = System.Web.HttpUtility.UrlEncode(MaterialName);
            string where = RecyclingCenterDetail.PostalCode;
            string province = System.Web.HttpUtility.UrlEncode(RecyclingCenterDetail.Province);
            string city =  System.Web.HttpUtility.UrlEncode(RecyclingCenterDetail.City);
            string region = System.Web.HttpUtility.UrlEncode(RecyclingCenterDetail.Region);
            string latitude = RecyclingCenterDetail.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string longitude = RecyclingCenterDetail.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string urlRecyclicLocation = $"https://search.earth911.com/location/{locationid}/?what={what}&where={where}&max_distance=25&country=US&province={province}&city={city}&region={region}&postal_code={where}&latitude={latitude}&longitude={longitude}&sponsor=&list_filter=all";
            ShareTextRequest request = new ShareTextRequest();
            request.Text = $"{RecyclingCenter.Description}\n{RecyclingCenterDetail.AddressFormat}\n{urlRecyclicLocation}";
            request.Title = RecyclingCenter.Description ?? "";
            await Share.RequestAsync(request);
        }
        /// <summary>
        /// Runs the same LocationId lookup as DoLike but leaves the stored list unchanged; an empty
        /// or missing preference counts as not liked.
        /// </summary>
        private bool IsLike() {
            List<RecyclingCenter> list = new List<RecyclingCenter>();
            string stringValue = UsingPreferencesHelper.RecyclingCenterList;
            if (!string.IsNullOrEmpty(stringValue))
            {
                list = JsonConvert.DeserializeObject<List<RecyclingCenter>>(stringValue);
            }

            bool anyValue = list.Any(obj => obj.LocationId == RecyclingCenter.LocationId);//Search object
            return anyValue;
        }
    }
}
