/*
 * Finds sent-statement records by question or by Id, and builds the list of statements whose
 * latest status has not yet been sent. PrepareStatementListForSend picks each statement's last
 * status and joins it to the statement view and to any sent record. It keeps a row unless that
 * sent record already points at the same status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSentStatementDAO : AbstractDAO<EPGUSentStatement>, IEPGUSentStatementDAO
    {
        public EPGUSentStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public List<EPGUSentStatement> GetBySmevQuestionId(long smevQuestionId)
        {
            return Set.Where(x => x.SMEVQuestion_Id == smevQuestionId).ToList();
        }

        public List<EPGUSentStatement> GetListByIds(List<long> idList)
        {
            return Set.Where(x => idList.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Последний статус заявления - с наибольшей датой (при равных датах - с наибольшим Id).
        /// </summary>
        public List<StatementForSendDTO> PrepareStatementListForSend(DateTime? fromDate)
        {
            var statuses = Context.Set<EPGUStatementStatus>();
            // A status is last when no other status of the same Object_Id is later, or equally
            // late with a larger Id. For example, Ids 3 and 5 at 10:00 and Id 4 at 09:00 leave Id
            // 5.
            var lastStatuses = statuses.Where(s => !statuses.Any(o => o.Object_Id == s.Object_Id
                && (o.StatusChangeDate > s.StatusChangeDate || (o.StatusChangeDate == s.StatusChangeDate && o.Id > s.Id))));
            // The status join is inner, so statements without any status are skipped. The left
            // join keeps statements never sent, while a sent statement returns only once its last
            // status differs from LastEPGUStatementStatus_Id. A null fromDate takes all
            // statements.
            var query = from v in Context.Set<EPGUStatementView>()
                        where fromDate == null || v.StatementDate >= fromDate
                        join s in lastStatuses on v.PguId equals s.Object_Id
                        join ss in Set on v.PguId equals ss.PguId into sent
                        from ss in sent.DefaultIfEmpty()
                        where ss == null || ss.LastEPGUStatementStatus_Id == null || ss.LastEPGUStatementStatus_Id != s.Id
                        select new StatementForSendDTO
                        {
                            PguId = v.PguId,
                            Statement_Id = v.Id,
                            EPGUServiceGroup_Id = v.ServiceGroup,
                            ServiceCode = v.ServiceCode,
                            EPGUSentStatement_Id = ss == null ? null : ss.Id,
                            SendStatus = ss == null ? null : ss.SendStatus,
                            EPGUStatementStatus_Id = s.Id,
                            StatusCode = s.StatusCode,
                            StatusChangeDate = s.StatusChangeDate,
                            Note = s.Note
                        };
            return query.ToList();
        }
    }
}
