using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using iRecycle.APICalls;
using iRecycle.APICalls.Common;
using iRecycle.Common.Helpers;
using iRecycle.Models;
using iRecycle.Resources;
using Newtonsoft.Json;
using Xunit;

namespace iRecycle.Tests
{
    public class ApiTests
    {
        /// <summary>
        /// A locations API call that keeps the URL it sent.
        /// </summary>
        class ProbeCall : APICallBase
        {
            public Uri Sent;

            public Task<string> Get(string api, Dictionary<string, string> parameters) => GetAsync(api, parameters);

            protected override Task<string> ExecuteRequestAsync(HttpRequestMessage request)
            {
                Sent = request.RequestUri;
                return base.ExecuteRequestAsync(request);
            }
        }

        static void PointAt(string url)
        {
            GlobalSetting.LocationsApiBaseUrl = url;
            GlobalSetting.AddressApiBaseUrl = url;
        }

        public ApiTests() => PointAt(Phone.ApiUrl);

        [Fact]
        public async Task A_call_sends_the_default_parameters_first_then_its_own()
        {
            var call = new ProbeCall();

            await call.Get("earth911.getLocationDetails", new Dictionary<string, string> { { "location_id", "L1" } });

            Assert.Equal(Phone.ApiUrl + "earth911.getLocationDetails?api_key=YOUR_EARTH911_API_KEY&location_id=L1", call.Sent.ToString());
        }

        [Fact]
        public async Task A_refused_call_raises_APICallException_with_its_status()
        {
            var error = await Assert.ThrowsAsync<APICallException>(() => new ProbeCall().Get("earth911.searchLocations",
                new Dictionary<string, string> { { "latitude", "north" }, { "longitude", "-89.6" }, { "material_id", "13" } }));

            Assert.Equal(HttpStatusCode.BadRequest, error.StatusCode);
        }

        [Fact]
        public async Task Not_found_gives_null_from_the_search_the_details_and_the_autocomplete()
        {
            Assert.Null(await new GetLocationDetailsAPICall().ExecuteAsync("L99"));

            PointAt(Phone.ApiUrl + "missing/");
            Assert.Null(await new SearchLocationsAPICall().ExecuteAsync(39.8, -89.6, "13"));
            Assert.Null(await new GetAddressAPICall().ExecuteAsync("main"));
        }

        [Fact]
        public async Task The_autocomplete_gives_the_matching_addresses_or_an_empty_list()
        {
            var found = await new GetAddressAPICall().ExecuteAsync("DECATUR");
            var none = await new GetAddressAPICall().ExecuteAsync("Paris");

            Assert.Equal(new[] { "250 E Main St, Decatur, IL 62523, USA" }, found.Select(p => p.Description));
            Assert.Empty(none);
        }

        [Fact]
        public async Task The_search_and_the_details_read_the_API_fields_into_the_models()
        {
            var centres = await new SearchLocationsAPICall().ExecuteAsync(39.8023, -89.6469, "1");
            var detail = await new GetLocationDetailsAPICall().ExecuteAsync("L2");

            var nearest = centres.First();
            Assert.Equal(("L2", "Capital City Auto Parts", 39.783, -89.65), (nearest.LocationId, nearest.Description, nearest.Latitude, nearest.Longitude));
            Assert.Equal(1.34, nearest.Distance);
            Assert.Equal("1500 S 6th St, Springfield, IL 62703", detail.AddressFormat);
            Assert.Equal(("Sangamon", "(217) 555-0102", "https://auto.example.org", "Mon-Fri 7:00-18:00"), (detail.Region, detail.Phone, detail.URL, detail.Hours));
            Assert.Equal(new[] { "Motor oil", "Car batteries", "Tires", "Antifreeze" }, detail.MaterialsList.Select(m => m.Name));
        }

        [Fact]
        public void A_favourite_keeps_its_fields_through_the_stored_JSON()
        {
            var centre = new RecyclingCenter { LocationId = "L1", Description = "Springfield", Distance = 1.5, Latitude = 39.8, Longitude = -89.6 };

            var stored = JsonConvert.DeserializeObject<List<RecyclingCenter>>(JsonConvert.SerializeObject(new[] { centre })).Single();

            Assert.Equal((centre.LocationId, centre.Description, centre.Distance, centre.Latitude, centre.Longitude),
                (stored.LocationId, stored.Description, stored.Distance, stored.Latitude, stored.Longitude));
        }

        [Theory]
        [InlineData("ana@mail.com", true)]
        [InlineData("ana.lopez@mail.example.org", true)]
        [InlineData("ana@mail", false)]
        [InlineData("ana.mail.com", false)]
        [InlineData("ana@@mail.com", false)]
        [InlineData("ana @mail.com", false)]
        public void Email_validation_wants_a_name_an_at_and_a_dotted_domain(string email, bool valid)
        {
            Assert.Equal(valid, ValidatorHelper.ValidateEmailFormat(email));
        }
    }
}
