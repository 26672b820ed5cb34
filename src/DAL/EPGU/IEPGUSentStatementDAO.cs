using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public interface IEPGUSentStatementDAO : IAbstractDAO<EPGUSentStatement>
    {
        /// <summary>
        /// Отправки, при которых был сформирован запрос СМЭВ с этим id.
        /// </summary>
        List<EPGUSentStatement> GetBySmevQuestionId(long smevQuestionId);

        /// <summary>
        /// Заявления, поступившие начиная с даты, последний статус которых ещё не принят ЛК.
        /// </summary>
        List<StatementForSendDTO> PrepareStatementListForSend(DateTime? fromDate);

        /// <summary>
        /// Отправки с указанными id (ненайденные пропускаются).
        /// </summary>
        List<EPGUSentStatement> GetListByIds(List<long> idList);
    }
}
