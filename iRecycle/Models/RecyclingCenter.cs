using Newtonsoft.Json;

namespace iRecycle.Models
{
    /// <summary>
    /// A location found by a search, with its distance in miles from the searched point.
    /// </summary>
    public class RecyclingCenter
    {
        [JsonProperty("location_id")]
        public string LocationId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("distance")]
        public double Distance { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}
