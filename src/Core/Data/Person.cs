using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Владелец техники (данные подсистемы регистрации).
    /// </summary>
    public class Person : DomainObject
    {
        /// <summary>
        /// Номер владельца.
        /// </summary>
        public long Number { get; set; }
    }
}
