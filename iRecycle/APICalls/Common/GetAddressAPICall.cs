/*
 * Wraps an address autocomplete endpoint. ExecuteAsync adds the typed input and fixed filters.
 * RestClient builds the URL with the constructor's key parameter first and deserializes the JSON
 * into the nested G classes. The method then reduces the reply to a prediction list. Callers must
 * tell three results apart: a prediction list, an empty list, or null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using iRecycle.Resources;

namespace iRecycle.APICalls.Common
{
    /// <summary>
    /// Address autocomplete client, with its own base URL and key.
    /// </summary>
    public class GetAddressAPICall : RestClient
    {
        public GetAddressAPICall()
        {
            this.BaseUrl = GlobalSetting.AddressApiBaseUrl;
            this.defaultParameters = new Dictionary<string, string>
            {
               {
                    "key", "YOUR_GOOGLE_PLACES_API_KEY"
               }
            };
        }

        public async Task<List<GPrediction>> ExecuteAsync(string input)
        {
            try
            {
                // Results are limited to US addresses only.
                var response = await base.GetAsync<GResponse>("json", new Dictionary<string, string>
                {
                    {
                        "input", input
                    },
                    {
                        "components", "country:us"
                    },
                    {
                        "types", "address"
                    }
                });
                // Status is compared case-sensitively. Any other value, including a missing one
                // that leaves Status null, gives an empty list rather than null.
                if (response.Status == "OK")
                {
                    // This can still be null if an OK reply has no predictions array.
                    return response.Predictions;
                }
                else
                {
                    return new List<GPrediction>();
                }
            }
            catch (APICallException ex)
            {
                // Only a 404 maps to null, so null means the endpoint was not found, while an
                // empty list means the service answered with a non-OK status. Every other HTTP
                // failure propagates to the caller.
                if (ex.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Top-level reply shape. Only status and predictions are bound, and other JSON fields are
        /// ignored during deserialization.
        /// </summary>
        public class GResponse
        {

            [JsonProperty("status")]
            public string Status { get; set; }

            [JsonProperty("predictions")]
            public List<GPrediction> Predictions { get; set; }

        }
        /// <summary>
        /// One suggestion. Each member is bound from the snake_case JSON name in its JsonProperty
        /// attribute.
        /// </summary>
        public class GPrediction
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("description")]
            public string Description { get; set; }

            [JsonProperty("matched_substrings")]
            public List<GMatchedSubstring> MatchedSubstring { get; set; }

            [JsonProperty("place_id")]
            public string PlaceId { get; set; }

            [JsonProperty("reference")]
            public string Reference { get; set; }

            [JsonProperty("terms")]
            public List<GTerms> Terms { get; set; }

            /// <summary>
            /// A public field rather than a property. Json.NET fills annotated fields the same way
            /// it fills properties.
            /// </summary>
            [JsonProperty("types")]
            public List<string> Types;

        }

        /// <summary>
        /// A matched span given as an integer offset and length.
        /// </summary>
        public class GMatchedSubstring
        {
            [JsonProperty("length")]
            public int Length { get; set; }

            [JsonProperty("offset")]
            public int Offset { get; set; }
        }

        public class GTerms
        {
            [JsonProperty("offset")]
            public int Offset { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }
        }
    }


}
