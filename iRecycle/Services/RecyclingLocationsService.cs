/*
 * Forwards location searches and detail lookups to new API call objects and returns their tasks as
 * they are. A detail lookup gives null for an unknown id, and other failures propagate to the
 * caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using iRecycle.APICalls;
using iRecycle.Models;

namespace iRecycle.Services
{
    public static class RecyclingLocationsService
    {
        public static Task<List<RecyclingCenter>> SearchRecyclingLocationsAsync(double latitude, double longitude, string materialId)
        {
            return new SearchLocationsAPICall().ExecuteAsync(latitude, longitude, materialId);
        }

        public static Task<RecyclingCenterDetail> GetLocationDetailsAsync(string locationId)
        {
            return new GetLocationDetailsAPICall().ExecuteAsync(locationId);
        }
    }
}
