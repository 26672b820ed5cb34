using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Операция снятия техники с учета (данные подсистемы регистрации).
    /// </summary>
    public class CarDeregistrationOperation : DomainObject
    {
        public long Car_Id { get; set; }
        public Car Car { get; set; }
    }
}
