namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// Parameters of a list query.
    /// </summary>
    public class BaseQueryParam
    {
        /// <summary>
        /// The caller's sort; when empty the BLL's default sort is used.
        /// </summary>
        public SortingValue SortingValue { get; set; }
    }
}
