/*
 * Queries the locations service for drop-off sites near a coordinate that accept a given material,
 * using the base URL and api_key default from APICallBase. ExecuteAsync passes the coordinates as
 * invariant-culture strings, deserializes the reply into LocationsResponse and returns its result
 * list. A 404 becomes null, and other HTTP failures are rethrown.
 */
using iRecycle.APICalls.Common;
using iRecycle.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;

namespace iRecycle.APICalls
{
    /// <summary>
    /// Looks up drop-off locations, with the base URL and key of APICallBase.
    /// </summary>
    public class SearchLocationsAPICall : APICallBase
    {
        public async Task<List<RecyclingCenter>> ExecuteAsync(double latitude, double longitude, string materialId)
        {
            try
            {
                // Invariant culture keeps the decimal point a '.', so 45.5 stays "45.5" even where
                // the device culture would write "45,5".
                string formatter = "G";
                var response = await base.GetAsync<LocationsResponse>("earth911.searchLocations", new Dictionary<string, string>()
                {
                    {
                        "latitude", latitude.ToString(formatter, CultureInfo.InvariantCulture)
                    },
                    {
                        "longitude", longitude.ToString(formatter, CultureInfo.InvariantCulture)
                    },
                    {
                        "material_id", materialId
                    }
                });
                var lista = response.result;
                Console.WriteLine("Locations " + lista + " " + response.num_results);
                return lista;
            }
            catch (APICallException ex)
            {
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
    }
    /// <summary>
    /// Reply shape, bound by property name. num_results is kept as a string and is only logged.
    /// </summary>
    class LocationsResponse
    {
        public string search_time { get; set; }
        public string num_results { get; set; }
        public List<RecyclingCenter> result { get; set; }
    }
}
