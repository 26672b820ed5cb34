/*
 * Manages slot prebooking for statements through a slot DAO created over the same unit of work
 * given to the base class. UnprebookOverdueSlots releases slots held longer than a given number of
 * minutes. PrebookSlot moves a statement's hold to one requested time and place. Both only mark
 * changes through the DAO and rely on uow.SaveChanges to persist them.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using IS.DaldeNia.Core.Data.Consts;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Бизнес-логика слота расписания.
    /// </summary>
    public class EPGUSlotsScheduleBLL : BaseBLL<SlotsSchedule>
    {
        protected IEPGUSlotsPrebookDAO epguSlotsPrebookDAO { get; set; }

        /// <summary>
        /// Бизнес-логика слота расписания.
        /// </summary>
        /// <param name="unitOfWork"></param>
        public EPGUSlotsScheduleBLL(UnitOfWorkBase unitOfWork) :
            base(null, unitOfWork)
        {
            epguSlotsPrebookDAO = new EPGUSlotsPrebookDAO(unitOfWork);
        }

        /// <summary>
        /// Производит операцию снятия предварительной записи для просроченных заявок
        /// </summary>
        /// <param name="minutes">Количество прошедших минут, дольше которых производим операцию</param>
        /// <returns>Количество затронутых слотов</returns>
        public int UnprebookOverdueSlots(int minutes)
        {
            // Subtracting the minutes gives the cutoff, so 30 minutes at 12:00 gives 11:30. The
            // DAO decides which holds count as overdue relative to it.
            var cutoffDate = DateTime.Now.AddMinutes(-minutes);
            var overduePrebookedSlots = epguSlotsPrebookDAO.getOverduePrebookedSlots(cutoffDate);
            // SaveChanges is skipped when nothing is overdue, and the method then returns 0.
            if (overduePrebookedSlots.Count > 0)
            {
                overduePrebookedSlots.ForEach(x => epguSlotsPrebookDAO.markUnprebooked(x));
                uow.SaveChanges();
            }
            return overduePrebookedSlots.Count;
        }

        /// <summary>
        /// Производит бронирование слота, с последующим снятием брони со всех предыдущих слотов для этого заявления
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="placeId"></param>
        /// <param name="pguId"></param>
        /// <returns></returns>
        public bool PrebookSlot(DateTime dateTime, long placeId, string pguId)
        {
            try
            {
                // Read-committed isolation wraps the read-then-mark sequence, so the releases and
                // the new hold commit together or not at all.
                using (var scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted }))
                {
                    var prebookedSlots = epguSlotsPrebookDAO.getPrebookedSlotsForStatement(pguId);
                    // An existing hold is reused only on an exact match of both visit time and
                    // place.
                    var instantSlot = prebookedSlots.Where(x => x.VisitTime == dateTime && x.SchedulePlace_Id == placeId).FirstOrDefault();
                    if (instantSlot != null)
                    {
                        // The reused slot is removed from the list so the release step below does
                        // not free it.
                        prebookedSlots.Remove(instantSlot);
                    }
                    else
                    {
                        instantSlot = epguSlotsPrebookDAO.getFreeSlot(dateTime, placeId);
                    }
                    if (instantSlot == null)
                    {
                        // Returning before Complete lets the scope roll back on dispose.
                        return false;
                    }
                    // All other slots still held by this statement are released before the new
                    // hold is marked.
                    prebookedSlots.ForEach(x => epguSlotsPrebookDAO.markUnprebooked(x));
                    epguSlotsPrebookDAO.markPrebooked(instantSlot, pguId);
                    uow.SaveChanges();
                    // Complete runs only after SaveChanges succeeds, so a failed save rolls the
                    // whole transaction back.
                    scope.Complete();
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Ошибка при получении слота в {0} инспекции время {1}. BookSlot77!", placeId, dateTime), e);
            }
        }
    }
}
