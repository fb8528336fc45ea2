using System.Collections.Generic;
using Newtonsoft.Json;

namespace iRecycle.Models
{
    /// <summary>
    /// A material and the ids of the categories it belongs to.
    /// </summary>
    public class MaterialModel
    {
        [JsonProperty("material_id")]
        public string Id { get; set; }

        [JsonProperty("description")]
        public string Name { get; set; }

        public List<string> family_ids { get; set; }
    }
}
