/*
 * Builds GET requests from a base URL, a per-client dictionary of default parameters and per-call
 * parameters. It sends them on one HttpClient and deserializes the JSON reply with Json.NET.
 * Subclasses set BaseUrl and defaultParameters in their constructors before any call. GetAsync<T>
 * calls GetAsync, which formats the URL and hands the request to the virtual ExecuteRequestAsync.
 * HTTP failures reach callers as APICallException from ThrowEx.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace iRecycle.APICalls.Common
{
    /// <summary>
    /// Each client keeps its own base URL and default parameters, so clients of different kinds
    /// can be used together.
    /// </summary>
    public class RestClient
    {
        protected string BaseUrl;
        protected Dictionary<string, string> defaultParameters;

        /// <summary>
        /// Static, so every client of every subclass sends through the same HttpClient instance,
        /// and only the request message differs per call.
        /// </summary>
        protected static HttpClient Client = new HttpClient();

        protected virtual async Task<T> GetAsync<T>(string api, Dictionary<string, string> parameters)
        {
            var json = await GetAsync(api, parameters);
            // An empty or null body gives default(T), which is null for class types such as the
            // response classes, so callers must handle a null result.
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(json);
        }

        protected virtual async Task<string> GetAsync(string api, Dictionary<string, string> parameters)
        {
            var urlRequest = this.GetUrlFormatted(this.BaseUrl, api, parameters);
            var request = new HttpRequestMessage() { RequestUri = new Uri(urlRequest), Method = HttpMethod.Get };
            var json = await this.ExecuteRequestAsync(request);
            return json;
        }

        protected virtual async Task<String> ExecuteRequestAsync(HttpRequestMessage request)
        {
            var result = await Client.SendAsync(request);

            if (!result.IsSuccessStatusCode)
            {
                this.ThrowEx(result);
            }

            var json = await result.Content.ReadAsStringAsync();
            return json;
        }

        protected virtual void ThrowEx(HttpResponseMessage result)
        {
            var ex = new APICallException(result.ReasonPhrase) { StatusCode = result.StatusCode };
            throw ex;
        }

        /// <summary>
        /// BaseUrl and api are joined with no separator, so the base must end with a slash.
        /// Example: base "B/", api "json", defaults {key=k} and parameters {input=a b} give
        /// "B/json?key=k&amp;input=a%20b".
        /// </summary>
        private string GetUrlFormatted(string baseUrl, string api, Dictionary<string, string> parameters = null)
        {
            var url = "";

            // An api value that starts with "http" is treated as an absolute URL and replaces the
            // base.
            if (api.StartsWith("http"))
                url = api;
            else
                url = baseUrl + api;

            // Defaults always come first. A per-call parameter with the same name as a default is
            // appended again rather than replacing it. With no defaults, the per-call parameters
            // follow '?' directly.
            if (defaultParameters != null)
            {
                url += "?" + this.GetQueryString(defaultParameters);
                if (parameters != null)
                {
                    url += "&" + this.GetQueryString(parameters);
                }
            }
            else
            {
                if (parameters != null)
                {
                    url += "?" + this.GetQueryString(parameters);
                }
            }


            return url;
        }

        private string GetQueryString(Dictionary<string, string> parameters)
        {
            // Null or empty input yields an empty string, which also keeps Substring from running
            // on an empty builder.
            if (parameters == null || parameters.Count == 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();

            if (parameters == null)
                return "";

            // Keys and values are URL-encoded, so spaces or '&' in input stay part of the value.
            foreach (var key in parameters.Keys)
            {
                // Each pair is prefixed with '&' in the order the dictionary enumerates its keys,
                // and the first character is dropped at the end. For example, {a=1,b=2} builds
                // "&a=1&b=2" and returns "a=1&b=2".
                sb.Append("&");
                sb.Append(Uri.EscapeDataString(key));
                sb.Append("=");
                sb.Append(Uri.EscapeDataString(parameters[key]));
            }
            string result = sb.ToString();
            return result.Substring(1, result.Length - 1);
        }


    }
}
