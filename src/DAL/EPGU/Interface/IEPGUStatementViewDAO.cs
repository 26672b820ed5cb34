/*
 * Read contract for the statement view: one statement by portal id, or lists filtered by status
 * code, reason code and prefix, optionally limited to today.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUStatementViewDAO
    {
        EPGUStatementView GetByPguId(string pguId);

        List<EPGUStatementView> GetEPGUStatementViewsByStatusCode(int? statusCode, int? reasonCode, string prefix);

        List<EPGUStatementView> GetEPGUStatementViewsByStatusCodeAndDate(int statusCode, int? reasonCode, string prefix);
    }
}
