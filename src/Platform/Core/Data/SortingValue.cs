using IS.DaldeNia.Platform.BLL.Infrastructure.Enum;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Sort of a list: the property to sort by and the direction.
    /// </summary>
    public class SortingValue
    {
        public SortingValue(string propertyName, OrderType orderType)
        {
            PropertyName = propertyName;
            OrderType = orderType;
        }

        public string PropertyName { get; set; }
        public OrderType OrderType { get; set; }
    }
}

namespace IS.DaldeNia.Platform.BLL.Infrastructure.Enum
{
    public enum OrderType
    {
        Asc,
        DESC
    }
}
