namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Base of every stored entity and view row.
    /// </summary>
    public abstract class DomainObject
    {
        public long Id { get; set; }
    }
}
