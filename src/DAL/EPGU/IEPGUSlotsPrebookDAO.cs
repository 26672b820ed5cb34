using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Предварительное бронирование слотов расписания.
    /// </summary>
    public interface IEPGUSlotsPrebookDAO
    {
        /// <summary>
        /// Слоты, предварительно забронированные раньше указанного времени.
        /// </summary>
        List<SlotsSchedule> getOverduePrebookedSlots(DateTime cutoffDate);

        /// <summary>
        /// Слоты, предварительно забронированные для заявления.
        /// </summary>
        List<SlotsSchedule> getPrebookedSlotsForStatement(string pguId);

        /// <summary>
        /// Свободный слот на время в месте приёма; null, если свободного нет.
        /// </summary>
        SlotsSchedule getFreeSlot(DateTime dateTime, long placeId);

        void markPrebooked(SlotsSchedule slot, string pguId);

        void markUnprebooked(SlotsSchedule slot);
    }
}
