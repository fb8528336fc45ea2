namespace iRecycle.Models
{
    /// <summary>
    /// A category of materials, as the locations API sends it.
    /// </summary>
    public class Family
    {
        public string family_id { get; set; }
        public string description { get; set; }
    }
}
