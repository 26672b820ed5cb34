using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// Параметры запроса списков ЕПГУ.
    /// </summary>
    public class EPGUQueryParam : BaseQueryParam
    {
    }
}
