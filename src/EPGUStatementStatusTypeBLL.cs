using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Типы статусов ПГУ.
    /// </summary>
    public class EPGUStatementStatusTypeBLL: Platform.BLL.BaseBLL<EPGUStatementStatusType>
    {
        /// <summary>
        /// Типы статусов ПГУ.
        /// </summary>
        protected IEPGUStatementStatusTypeDAO statementStatusTypeDAO;

        /// <summary>
        /// Типы статусов ПГУ.
        /// </summary>
        /// <param name="userRights"></param>
        /// <param name="uow"></param>
        public EPGUStatementStatusTypeBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
            // The DAO uses the same unit of work as the caller.
            statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
        }

        /// <summary>
        /// Возвращает имя по коду.
        /// </summary>
        public string GetNameById(Int64? id)
        {
            // The returned name serves as a fallback when a status name is not supplied; a null id
            // is passed to the DAO as is.
            return statementStatusTypeDAO.GetNameById(id);
        }
    }
}
