/*
 * Creates a new API call object for each request and returns its task without awaiting it, so null
 * results and exceptions reach the caller unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using iRecycle.APICalls;
using iRecycle.Models;

namespace iRecycle.Services
{
    public static class FamilyMaterialService
    {
        public static Task<List<Family>> GetFamiliesAsync()
        {
            return new GetFamiliesAPICall().ExecuteAsync();
        }

        public static Task<List<MaterialModel>> GetMaterialsAsync()
        {
            return new GetMaterialsAPICall().ExecuteAsync();
        }
    }
}
