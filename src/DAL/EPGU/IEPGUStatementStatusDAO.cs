/*
 * Changes the date of, or deletes, one status of a portal statement.
 */
using System;

namespace IS.DaldeNia.DAL.EPGU
{
    public interface IEPGUStatementStatusDAO
    {
        string ChangeDate(string pguId, long statusId, DateTime newDate);

        string DeleteStatus(string pguId, long statusId);
    }
}
