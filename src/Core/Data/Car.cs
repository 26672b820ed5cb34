using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Техника (данные подсистемы регистрации).
    /// </summary>
    public class Car : DomainObject
    {
    }
}
