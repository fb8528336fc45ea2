using Newtonsoft.Json;

namespace iRecycle.Models
{
    /// <summary>
    /// A material that a location accepts.
    /// </summary>
    public class MaterialList
    {
        [JsonProperty("description")]
        public string Name { get; set; }
    }
}
