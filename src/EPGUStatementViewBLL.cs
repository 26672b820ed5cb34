using System;
using System.Collections.Generic;
using IS.Core.Data;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Заявления в ПГУ представлены.
    /// </summary>
    public class EPGUStatementViewBLL : Platform.BLL.BaseBLL<EPGUStatementView>
    {
        /// <summary>
        /// Заявления в ПГУ представлены.
        /// </summary>
        protected IEPGUStatementViewDAO statementViewDAO;

        /// <summary>
        /// Опции ПГУ.
        /// </summary>
        protected IGetOption regionOptionDAO;

        /// <summary>
        /// Заявления в ПГУ представлены.
        /// </summary>
        /// <param name="userRights"></param>
        /// <param name="uow"></param>
        public EPGUStatementViewBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
            statementViewDAO = new EPGUStatementViewDAO(uow);
            regionOptionDAO = new RegionOptionDAO(uow);
        }

        /// <summary>
        /// Проверка возможности изменения состояния ПГУ клиента.
        /// </summary>
        /// <returns>true - изменять состояние, false - оставить как есть.</returns>
        public bool CanChangeStatus(string pguId, byte? regionCode)
        {
            // A statement that does not exist can never have its status changed.
            var model = GetByPguId(pguId);

            if (model == null)
            {
                return false;
            }
            // The stored status name is passed along, so the name lookups inside the checks are
            // skipped when it is present.
            return CheckCanChangeStatus(model.HasOperation, model.StatusCode, regionCode, model.StatusName);
        }

        /// <summary>
        /// Проверка возможности изменения состояния ПГУ.
        /// </summary>
        /// <param name="hasOperation"></param>
        /// <param name="statusCode"></param>
        /// <param name="regionCode"></param>
        /// <param name="statusName"></param>
        /// <returns>true - изменять состояние, false - оставить как есть.</returns>
        public bool CheckCanChangeStatus(bool? hasOperation, long? statusCode, byte? regionCode, string statusName = null)
        {
            //Если заявление создано и на нём есть операция, то в нём можно сменить состояние (перешло в конечное состояние "Услуга оказана" или "Отказ").
            if (hasOperation == true && !CheckFailureStatus(statusCode, null, statusName) && !CheckCompleteStatus(statusCode, statusName, regionCode))
            {
                // True only when an operation exists and the status is neither a refusal nor a
                // completion. A null hasOperation counts as no operation.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Проверка состояния ПГУ.
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="orderNumber"></param>
        /// <returns>Отказ?</returns>
        public bool CheckFailureStatus(long? statusCode, int? orderNumber, string statusName = null)
        {
            // A supplied name takes precedence. Otherwise the name is looked up by code, which
            // costs one DAO call.
            var name = !string.IsNullOrEmpty(statusName) ? statusName : GetStatusNameByStatusCodeId(statusCode);

            // Codes 4, 44 and 444, order number 100, or the refusal name each mark a refusal. Any
            // one match is enough.
            if ((statusCode == 4) ||
                (statusCode == 44) ||
                (statusCode == 444) ||
                (orderNumber == 100) ||
                (name == "Отказ в предоставлении услуги"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Проверка состояния ПГУ.
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="statusName"></param>
        /// <param name="regionCode"></param>
        /// <returns>Обработано?</returns>
        public bool CheckCompleteStatus(long? statusCode, string statusName, byte? regionCode = null)
        {
            var name = !string.IsNullOrEmpty(statusName) ? statusName : GetStatusNameByStatusCodeId(statusCode);
            // Codes 3, 33 and 333 and the listed names are complete everywhere. Region 50 also
            // treats 31, 32, 42, 24, 41 and 53 as complete. Code 77 is complete in every region
            // except 50.
            if (statusCode == 3 ||
                statusCode == 33 ||
                statusCode == 333 ||
                (regionCode == 50 && (statusCode == 31 || statusCode == 32 || statusCode == 42 || statusCode == 24 || statusCode == 41 || statusCode == 53)) ||
                (statusCode == 77 && regionCode != 50) ||
                name == "Услуга оказана" ||
                name == "Исполнено" ||
                name == "Обработка заявки завершена, ответ направлен заявителю" ||
                name == "Документы подлежат выдаче в инспекции")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Возвращает true, если заявление в конечном состоянии.
        /// </summary>
        /// <returns></returns>
        public bool CheckEndStatus(IEPGUStatementView item, byte regionCode, bool isPaid = false)
        {
            if (item == null)
            {
                return false;
            }
            return CheckEndStatus(item.StatusCode, item.StatusName, regionCode, item.NotFromPortal, isPaid);
        }

        /// <summary>
        /// Возвращает true, если заявление в конечном состоянии.
        /// </summary>
        /// <returns></returns>
        public bool CheckEndStatus(long? statusCode, string statusName, byte regionCode, bool? notFromPortal, bool isPaid = false)
        {
            var name = !string.IsNullOrEmpty(statusName) ? statusName : GetStatusNameByStatusCodeId(statusCode);
            // The failure check gets no name, so when the code is not a refusal code, it looks the
            // name up again by code.
            if (!CheckCompleteStatus(statusCode, name, regionCode) && !CheckFailureStatus(statusCode, null))
            {
                // Code 77 in region 48 counts as final.
                if (!(statusCode == 77 && regionCode == 48))
                {
                    // For paid statements, code 88 is also final.
                    if (isPaid) return statusCode == 88;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Возвращает имя по коду.
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        private string GetStatusNameByStatusCodeId(long? statusCode)
        {
            try
            {
                // A new status type BLL is created on each call, sharing the current rights and
                // unit of work.
                return new EPGUStatementStatusTypeBLL(_userRights, uow).GetNameById(statusCode);
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка в методе EPGUStatementBLL.CheckFailureStatus; ", e);
            }
        }

        /// <summary>
        /// Получение заявление из базы заявлений ПГУ по pguId.
        /// </summary>
        /// <param name="pguId"></param>
        public EPGUStatementView GetByPguId(string pguId)
        {
            return statementViewDAO.GetByPguId(pguId);
        }

        /// <summary>
        /// Получение заявления по коду статуса и dateFrom.
        /// </summary>
        /// <returns></returns>
        public List<EPGUStatementView> GetEPGUStatementViewsByStatusCode(int? statusCode, int? reasonCode = null, string prefix = null)
        {
            try
            {
                return statementViewDAO.GetEPGUStatementViewsByStatusCode(statusCode, reasonCode, prefix);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Ошибка при получении заявлений с кодом статуса {0}.", statusCode), e);
            }
        }

        /// <summary>
        /// Получение заявления по коду статуса 6 и dateFrom из сегодняшнего дня.
        /// </summary>
        /// <returns></returns>
        public List<EPGUStatementView> GetEPGUStatementViewsByStatusCodeAndDate(int statusCode, int? reasonCode = null, string prefix = null)
        {
            try
            {
                return statementViewDAO.GetEPGUStatementViewsByStatusCodeAndDate(statusCode, reasonCode, prefix);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Ошибка при получении заявлений с кодом статуса {0}.", statusCode), e);
            }
        }

        /// <summary>
        /// Возвращает серию и номер паспорта/СТС заявителя.
        /// </summary>
        public List<string> GetPersonIdentityById(string pguId)
        {
            // A blank id returns an empty list without touching the database.
            if (string.IsNullOrWhiteSpace(pguId))
                return new List<string>();
            // Option 221 supplies the pattern used to extract identity; 643 is passed through
            // unchanged.
            string patternPersonIdentity = regionOptionDAO.Get(221L).ValueData;
            return GISGMPHelper.GetEPGUStatementIdentity(GetByPguId(pguId), null, 643, patternPersonIdentity);
        }
    }
}
