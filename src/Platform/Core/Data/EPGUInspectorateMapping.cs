namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Сопоставление подразделения портала (ЕПГУ) инспекции.
    /// </summary>
    public class EPGUInspectorateMapping : DomainObject
    {
        /// <summary>
        /// Код подразделения на портале.
        /// </summary>
        public string EPGUOfficeCode { get; set; }

        public long Inspectorate_Id { get; set; }
        public Inspectorate Inspectorate { get; set; }
    }
}
