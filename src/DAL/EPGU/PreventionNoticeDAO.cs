/*
 * Keeps one notice row per person, recording when that person was last notified.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class PreventionNoticeDAO : AbstractDAO<PreventionNotice>, IPreventionNoticeDAO
    {
        public PreventionNoticeDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Добавляет или обновляет строку заявителя и сохраняет её.
        /// </summary>
        public void AddOrUpdateLastNoticeDatetime(long person_Id)
        {
            // Create adds a new row to the set, so the save below inserts it; an existing row is
            // updated in place instead. The stored time is local.
            var notice = Set.FirstOrDefault(x => x.Person_Id == person_Id);
            if (notice == null)
            {
                notice = Create();
                notice.Person_Id = person_Id;
            }
            notice.LastNoticeDatetime = DateTime.Now;
            uow.SaveChanges();
        }
    }
}
