/*
 * Reads the untracked statement view, either by portal id or by the status code, reason code and
 * prefix of its status. The list queries share one filter, and the date variant narrows it to
 * statuses changed since local midnight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using Microsoft.EntityFrameworkCore;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementViewDAO : AbstractDAO<EPGUStatementView>, IEPGUStatementViewDAO
    {
        public EPGUStatementViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Заявление по идентификатору ЕПГУ.
        /// </summary>
        public EPGUStatementView GetByPguId(string pguId)
        {
            // The row is untracked, so edits to the returned view are never saved; the result is
            // null when no row has this PguId.
            return Set.AsNoTracking().FirstOrDefault(x => x.PguId == pguId);
        }

        /// <summary>
        /// Заявления, последний статус которых имеет этот код портала, причину и префикс.
        /// </summary>
        public List<EPGUStatementView> GetEPGUStatementViewsByStatusCode(int? statusCode, int? reasonCode, string prefix)
        {
            return ByStatusCode(statusCode, reasonCode, prefix).ToList();
        }

        /// <summary>
        /// То же, для статусов, установленных с начала сегодняшнего дня.
        /// </summary>
        public List<EPGUStatementView> GetEPGUStatementViewsByStatusCodeAndDate(int statusCode, int? reasonCode, string prefix)
        {
            var today = DateTime.Today;
            return ByStatusCode(statusCode, reasonCode, prefix).Where(x => x.StatusChangeDate >= today).ToList();
        }

        private IQueryable<EPGUStatementView> ByStatusCode(int? statusCode, int? reasonCode, string prefix)
        {
            // Null codes compare as values under EF Core's default null semantics, so a null
            // reasonCode matches only rows whose ReasonCode is null.
            return Set.AsNoTracking().Where(x => x.StatusTypeCode == statusCode && x.ReasonCode == reasonCode && x.PrefixCode == prefix);
        }
    }
}
