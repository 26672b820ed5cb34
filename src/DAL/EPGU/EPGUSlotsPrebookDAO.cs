/*
 * Finds and reserves schedule slots for portal statements. A slot counts as free while PguId is
 * null, and prebooking stamps PguId and PrebookDate on the tracked entity. Those changes reach the
 * database only when the caller saves the unit of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSlotsPrebookDAO : AbstractDAO<SlotsSchedule>, IEPGUSlotsPrebookDAO
    {
        public EPGUSlotsPrebookDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public List<SlotsSchedule> getOverduePrebookedSlots(DateTime cutoffDate)
        {
            // The cutoff is exclusive, and slots with no PrebookDate never match.
            return Set.Where(x => x.PrebookDate < cutoffDate).ToList();
        }

        public List<SlotsSchedule> getPrebookedSlotsForStatement(string pguId)
        {
            return Set.Where(x => x.PguId == pguId && x.PrebookDate != null).ToList();
        }

        public SlotsSchedule getFreeSlot(DateTime dateTime, long placeId)
        {
            // VisitTime must equal dateTime exactly, seconds included, and only a slot not yet
            // taken by any statement is returned.
            return Set.FirstOrDefault(x => x.VisitTime == dateTime && x.SchedulePlace_Id == placeId && x.PguId == null);
        }

        public void markPrebooked(SlotsSchedule slot, string pguId)
        {
            slot.PguId = pguId;
            slot.PrebookDate = DateTime.Now;
        }

        public void markUnprebooked(SlotsSchedule slot)
        {
            slot.PguId = null;
            slot.PrebookDate = null;
        }
    }
}
