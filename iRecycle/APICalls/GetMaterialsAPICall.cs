/*
 * Fetches every material together with its category ids and returns the result field of the
 * answer. A 404 gives null, and other API errors are rethrown.
 */
using iRecycle.APICalls.Common;
using iRecycle.Models;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace iRecycle.APICalls
{
    /// <summary>
    /// Gets every material with the ids of its categories.
    /// </summary>
    public class GetMaterialsAPICall : APICallBase
    {
        public async Task<List<MaterialModel>> ExecuteAsync()
        {
            try
            {
                var response = await base.GetAsync<ResultResponse<List<MaterialModel>>>("earth911.getMaterials", null);
                return response.result;
            }
            catch (APICallException ex)
            {
                // FamilyMaterialService.GetMaterialsAsync passes this null on unchanged, so
                // whoever awaits it must check for null.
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
