/*
 * Configures RestClient for the locations service. Subclasses inherit its base URL and its api_key
 * default parameter, which RestClient puts before any per-call parameters in every query string.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using iRecycle.Resources;

namespace iRecycle.APICalls.Common
{
    public class APICallBase : RestClient
    {
        /// <summary>
        /// Points this client at the location API with its key.
        /// </summary>
        public APICallBase()
        {
            this.BaseUrl = GlobalSetting.LocationsApiBaseUrl;
            this.defaultParameters = new Dictionary<string, string>
            {
                {
                    "api_key", "YOUR_EARTH911_API_KEY"
                }
            };
        }
        /// <summary>
        /// Sends through the HttpClient shared by all RestClient instances. A non-success status
        /// goes to ThrowEx, so the body is read only for success statuses.
        /// </summary>
        protected async override Task<string> ExecuteRequestAsync(HttpRequestMessage request)
        {
            var result = await Client.SendAsync(request);

            if (!result.IsSuccessStatusCode)
            {
                this.ThrowEx(result);
            }

            var json = await result.Content.ReadAsStringAsync();
            return json;
        }
    }
}
