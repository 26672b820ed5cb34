using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Доступная ячейка расписания приема инспекции.
    /// </summary>
    public class SchedulePlace : DomainObject
    {
        public long Inspectorate_Id { get; set; }
        public Inspectorate Inspectorate { get; set; }
    }
}
