/*
 * Fetches one location's details by its id, which is sent under the key location_id, and returns
 * the result field of the answer. A 404 gives null, and any other APICallException is rethrown.
 */
using iRecycle.APICalls.Common;
using iRecycle.Models;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace iRecycle.APICalls
{
    /// <summary>
    /// Gets a location's details and accepted materials; an unknown location gives null.
    /// </summary>
    public class GetLocationDetailsAPICall : APICallBase
    {
        public async Task<RecyclingCenterDetail> ExecuteAsync(string locationId)
        {
            try
            {
                var response = await base.GetAsync<ResultResponse<RecyclingCenterDetail>>("earth911.getLocationDetails", new Dictionary<string, string>()
                {
                    {
                        "location_id", locationId
                    }
                });
                return response.result;
            }
            catch (APICallException ex)
            {
                // Only NotFound is turned into null. An unknown id therefore reads as "no
                // location", while network or server errors still reach the caller.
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
}
