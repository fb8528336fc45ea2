/*
 * Fetches the material categories from the locations API and returns the result field of the
 * answer. A 404 gives null, and any other APICallException is rethrown.
 */
using iRecycle.APICalls.Common;
using iRecycle.Models;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace iRecycle.APICalls
{
    /// <summary>
    /// Gets the categories of materials.
    /// </summary>
    public class GetFamiliesAPICall : APICallBase
    {
        public async Task<List<Family>> ExecuteAsync()
        {
            try
            {
                var response = await base.GetAsync<ResultResponse<List<Family>>>("earth911.getFamilies", null);
                return response.result;
            }
            catch (APICallException ex)
            {
                // Only NotFound becomes null, so callers must check for null while still handling
                // other failures.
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
