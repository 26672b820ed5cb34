using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Статусы ПГУ.
    /// </summary>
    public class EPGUStatementStatusBLL : Platform.BLL.BaseBLL<EPGUStatementStatus>
    {
        /// <summary>
        /// Доступ к данным статусов ПГУ.
        /// </summary>
        private IEPGUStatementStatusDAO ePGUStatementStatusDAO;

        /// <summary>
        /// Статусы ПГУ.
        /// </summary>
        /// <param name="userRights"></param>
        /// <param name="uow"></param>
        public EPGUStatementStatusBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
            ePGUStatementStatusDAO = new EPGUStatementStatusDAO(uow);
        }

        /// <summary>
        /// Изменяет дату в статусе.
        /// </summary>
        public string ChangeDate(string pguId, Int64 statusId, DateTime newDate)
        {
            // The DAO's string result is returned unchanged.
            return ePGUStatementStatusDAO.ChangeDate(pguId, statusId, newDate);
        }

        /// <summary>
        /// Удаляет статус и очищает предыдущий.
        /// </summary>
        public string DeleteStatus(string pguId, Int64 statusId)
        {
            // Deletion and clearing of the previous status are done by the DAO, and its string
            // result is returned unchanged.
            return ePGUStatementStatusDAO.DeleteStatus(pguId, statusId);
        }
    }
}
