using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using iRecycle.APICalls;
using iRecycle.APICalls.Common;
using iRecycle.Resources;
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
            /// <summary>
            /// Overwritten by each request, so each assertion reads the URL of the call just before
            /// it.
            /// </summary>
            public Uri Sent;

            public Task<string> Get(string api, Dictionary<string, string> parameters) => GetAsync(api, parameters);

            protected override Task<string> ExecuteRequestAsync(HttpRequestMessage request)
            {
                // Recorded before the base sends the request, so the URL is kept even when the
                // request then fails.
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

            // api_key comes from the call's defaults and sits ahead of location_id, the caller's
            // own parameter.
            Assert.Equal(Phone.ApiUrl + "earth911.getLocationDetails?api_key=YOUR_EARTH911_API_KEY&location_id=L1", call.Sent.ToString());

            await call.Get("earth911.getLocationDetails", new Dictionary<string, string> { { "location_id", "L1" }, { "what", "Cans & bottles" } });
            // The space and the ampersand in the value are percent-escaped, so the ampersand
            // cannot split the query.
            Assert.EndsWith("&location_id=L1&what=Cans%20%26%20bottles", call.Sent.AbsoluteUri);
        }

        [Fact]
        public async Task A_locations_call_keeps_its_host_and_key_when_an_autocomplete_call_is_made()
        {
            var search = new SearchLocationsAPICall();
            // Moved after the search call is built; the search still finds three centres, so
            // building the autocomplete call leaves the search's host and key alone.
            GlobalSetting.AddressApiBaseUrl = Phone.ApiUrl + "missing/";
            var autocomplete = new GetAddressAPICall();

            Assert.Equal(3, (await search.ExecuteAsync(39.8023, -89.6469, "13")).Count);
            Assert.Null(await autocomplete.ExecuteAsync("main"));
        }

        [Fact]
        public async Task A_refused_call_raises_APICallException_with_its_status()
        {
            var error = await Assert.ThrowsAsync<APICallException>(() => new ProbeCall().Get("earth911.searchLocations",
                new Dictionary<string, string> { { "latitude", "north" }, { "longitude", "-89.6" }, { "material_id", "13" } }));

            // A latitude of "north" is not a number, and the server's 400 answer comes back as the
            // exception's status.
            Assert.Equal(HttpStatusCode.BadRequest, error.StatusCode);
        }

        [Fact]
        public async Task Not_found_gives_null_from_the_search_the_details_and_the_autocomplete()
        {
            Assert.Null(await new GetLocationDetailsAPICall().ExecuteAsync("L99"));

            // Both base URLs now lead to a path the server does not serve, so search and
            // autocomplete get not-found and give null.
            PointAt(Phone.ApiUrl + "missing/");
            Assert.Null(await new SearchLocationsAPICall().ExecuteAsync(39.8, -89.6, "13"));
            Assert.Null(await new GetAddressAPICall().ExecuteAsync("main"));
        }

        [Fact]
        public async Task The_autocomplete_gives_an_empty_list_when_no_address_matches()
        {
            var none = await new GetAddressAPICall().ExecuteAsync("Paris");

            // The server answered but nothing matched, so the result is an empty list, unlike the
            // null of not-found.
            Assert.Empty(none);
        }
    }
}
