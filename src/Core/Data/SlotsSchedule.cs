using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Слот расписания приёма в месте приёма.
    /// </summary>
    public class SlotsSchedule : DomainObject
    {
        public DateTime VisitTime { get; set; }

        public long SchedulePlace_Id { get; set; }

        /// <summary>
        /// Заявление, для которого слот предварительно забронирован; null - слот свободен.
        /// </summary>
        public string PguId { get; set; }

        /// <summary>
        /// Время предварительного бронирования.
        /// </summary>
        public DateTime? PrebookDate { get; set; }
    }
}
