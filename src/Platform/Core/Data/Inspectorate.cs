namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Инспекция.
    /// </summary>
    public class Inspectorate : DomainObject
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// The main inspectorate of the region.
        /// </summary>
        public bool IsMain { get; set; }
    }
}
