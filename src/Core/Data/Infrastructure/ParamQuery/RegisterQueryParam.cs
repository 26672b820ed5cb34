using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// Параметры реестра отправленных заявлений.
    /// </summary>
    public class RegisterQueryParam : BaseQueryParam
    {
    }
}
