/*
 * Holds one location's details as the locations API sends them. JsonProperty names map the JSON
 * fields onto the C# properties, and the accepted materials arrive as a list. AddressFormat joins
 * the address parts for display and is skipped by the serializer.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace iRecycle.Models
{
    /// <summary>
    /// The details of one location and the materials it accepts.
    /// </summary>
    public class RecyclingCenterDetail
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("province")]
        public string Province { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("postal_code")]
        public string PostalCode { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("url")]
        public string URL { get; set; }

        [JsonProperty("hours")]
        public string Hours { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("materials")]
        public List<MaterialList> MaterialsList { get; set; }

        /// <summary>
        /// The address on one line, e.g. "100 Main St, Springfield, IL 62701".
        /// </summary>
        [JsonIgnore]
        public string AddressFormat
        {
            // Gives null when Address is null. Null City, Province or PostalCode values become
            // empty text: Address "1 Elm St" with only PostalCode "62701" gives "1 Elm St, ,
            // 62701".
            get { return Address == null ? null : $"{Address}, {City}, {Province} {PostalCode}"; }
        }
    }
}
