using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.EPGU;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.SMEV;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Бизнес-логика для заявлений из ЕПГУ
    /// </summary>
    public class EPGUSentStatementBLL: BaseBLL<EPGUSentStatement>
    {
        /// <summary>
        /// Built in the constructor on the same unit of work, so every change made through it is
        /// saved by uow.SaveChanges.
        /// </summary>
        private IEPGUSentStatementDAO epguSentStatementDAO;

        public EPGUSentStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow): base(userRights, uow)
        {
            epguSentStatementDAO = new EPGUSentStatementDAO(uow);
        }

		public override EPGUSentStatement GetById(long id)
		{
            return epguSentStatementDAO.GetById(id);
		}

        /// <summary>
        /// Получить данные по объекту отправки при которой был сформирован идентификатор СМЭВ-сообщения
        /// </summary>
        /// <param name="smevQuestionId">Идентификатор объекта отправки в СМЭВ</param>
        /// <returns>Данные по заявлению</returns>
        public List<EPGUSentStatement> GetBySmevQuestionId(long smevQuestionId)
        {
            return epguSentStatementDAO.GetBySmevQuestionId(smevQuestionId);
        }

        /// <summary>
        /// Подготовить список заявлений на отправку
        /// </summary>
        /// <param name="fromDate">Дата, начиная с которой необходимо подготовить заявления
        /// (для отсечения старых заявлений, с которыми уже не будет разницы)</param>
        /// <returns>Список заявлений на отправку</returns>
        public List<StatementForSendDTO> PrepareStatementListForSend(DateTime? fromDate)
        {
            return epguSentStatementDAO.PrepareStatementListForSend(fromDate);
        }

        /// <summary>
        /// Создать новый sentStatement на основе заявления из ЕПГУ.
        /// </summary>
        /// <param name="statement">Заявление из ЕПГУ.</param>
        /// <param name="regionCode">Код региона.</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement CreateNew(IEPGUStatementWithPerson statement, int regionCode)
        {
            // Any failure, including the two lookups below, is rethrown wrapped with this method's
            // name.
            try
            {
                var epguServiceTypeDAO = new EPGUServiceTypeDAO(uow);
                // The service code is resolved within the given region, so the same code may map
                // to different service types in different regions.
                EPGUServiceType epguServiceType = epguServiceTypeDAO.GetByServiceCode(statement.ServiceCode, regionCode);
                if (epguServiceType == null)
                    throw new ApplicationException($"В заявлении указан неизвестный код услуги: {statement.ServiceCode}.");

				Platform.DAL.Common.InspectorateDAO inspectorateDAO = new Platform.DAL.Common.InspectorateDAO(uow);
				Platform.Core.Data.Inspectorate inspectorate = inspectorateDAO.GetByCode(statement.Inspectorate);
				if (inspectorate == null)
					throw new ApplicationException($"Не найдена инспекция с кодом {statement.Inspectorate}.");

				// The new record is only created through the DAO; this method does not save, the
				// caller's unit of work does.
				var sentStatement = epguSentStatementDAO.Create();

				sentStatement.Statement_Id = statement.Id;

				// The service group chosen here later decides which statement table
				// SetCreateAcceptStatus writes the claim number to.
				sentStatement.EPGUServiceGroup_Id = epguServiceType.ServiceGroup;
				sentStatement.PguId = statement.PguId;
				sentStatement.Inspectorate_Id = inspectorate.Id;

				return sentStatement;
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Подготовить EPGUSentStatement для создания операции.
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="lastEPGUStatementStatus_Id">Идентификатор статуса для подготовки к отправке.</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement PrepareCreateForSend(EPGUSentStatement sentStatement, long? lastEPGUStatementStatus_Id)
        {
            try
            {   
                // Clearing the SMEV links means a prepared record is not tied to any earlier send
                // until SetCreateSentStatus fills them again.
                sentStatement.CreateDate = DateTime.Now;
                // The status is held as pending; it becomes LastEPGUStatementStatus_Id only when
                // the personal account accepts it.
                sentStatement.NewLastEPGUStatementStatus_Id = lastEPGUStatementStatus_Id;
                sentStatement.ErrorText = null;

                // Обнуление СМЭВ-ссылок
                sentStatement.SMEVQuestion_Id = null;
                sentStatement.MessageIdentifier = null;
                return sentStatement;
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Установка объекту EPGUSentStatement после получения подтверждения об отправке запроса для создания статуса
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="smevQuestion_Id">Внутренний код вопроса, по которому подтверждается отправка</param>
        /// <param name="smevIdentifier">Идентификатор сообщения в СМЭВ, полученный от СМЭВ</param>
        /// <returns>Новый sentStatement.</returns>
        public  EPGUSentStatement SetCreateSentStatus(EPGUSentStatement sentStatement, long? smevQuestion_Id, string smevIdentifier)
        {
            try
            {
                // Marks the create request as delivered to SMEV; the account's answer moves it on
                // to accept, error or reject.
                sentStatement.SendStatus = StatementSendStatusConsts.CREATE_SENT;
                sentStatement.ErrorText = null;
                sentStatement.SMEVQuestion_Id = smevQuestion_Id;
                sentStatement.MessageIdentifier = smevIdentifier;
                return sentStatement;
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Перевести объект EPGUSentStatement в состояние «успешная обработка запроса создания статуса в ЛК»
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="lkIdentifier">Внутренний код, полученный от ЛК</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetCreateAcceptStatus(EPGUSentStatement sentStatement, string lkIdentifier)
        {
            try
            {
                sentStatement.SendStatus = StatementSendStatusConsts.CREATE_ACCEPT;
                sentStatement.ErrorText = null;
                // Promotes the pending status to the confirmed one; on error or reject the
                // previous confirmed status is kept.
                sentStatement.LastEPGUStatementStatus_Id = sentStatement.NewLastEPGUStatementStatus_Id;

                sentStatement.LkIdentifier = lkIdentifier;

                // An empty or blank identifier still sets the accept state but skips copying the
                // claim number to the statement.
                if (!String.IsNullOrWhiteSpace(lkIdentifier))
                {
                    if (sentStatement.Statement_Id == null)
                    {
                        throw new ApplicationException("sentStatement.Statement_Id == null");
                    }
                    // Only groups 1, 2, 4 and 11 are handled; any other group throws, wrapped by
                    // the catch below, so the accept is not applied to the statement.
                    switch (sentStatement.EPGUServiceGroup_Id)
                    {
                        case 1:
                            // The statement is changed through the unit of work and is saved
                            // together with the sent record by the caller.
                            var carRegistrationStatement = new EPGUCarRegistrationStatementDAO(uow).GetById((long)sentStatement.Statement_Id);
                            carRegistrationStatement.CustomClaimNumber = sentStatement.LkIdentifier;
                            break;
                        case 2:
                            var carCheckupStatement = new EPGUCarCheckupStatementDAO(uow).GetById((long)sentStatement.Statement_Id);
                            carCheckupStatement.CustomClaimNumber = sentStatement.LkIdentifier;
                            break;
                        case 4:
                            var certificateIssueStatement = new EPGUCertificateIssueStatementDAO(uow).GetById((long)sentStatement.Statement_Id);
                            certificateIssueStatement.CustomClaimNumber = sentStatement.LkIdentifier;
                            break;
                        case 11:
                            var attractionStatement = new EPGUAttractionStatementDAO(uow).GetById((long)sentStatement.Statement_Id);
                            attractionStatement.CustomClaimNumber = sentStatement.LkIdentifier;
                            break;
                        default:
                            throw new NotSupportedException($"Получен ответ об отправке по неизвестному типу заявления: {sentStatement.EPGUServiceGroup_Id}.");
                    }
                }
                return sentStatement;
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Перевести объект EPGUSentStatement в состояние «ошибка обработки запроса создания статуса в ЛК»
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="errorText">Описание ошибки, полученное от ЛК</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetCreateErrorStatus(EPGUSentStatement sentStatement, string errorText)
        {
            sentStatement.SendStatus = StatementSendStatusConsts.CREATE_ERROR;
            sentStatement.ErrorText = errorText;
            return sentStatement;
        }

        /// <summary>
        /// Перевести объект EPGUSentStatement в состояние «отказ в обработке запроса создания статуса в ЛК»
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="errorText">Описание отказа, полученное от ЛК</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetCreateRejectStatus(EPGUSentStatement sentStatement, string errorText)
        {
            sentStatement.SendStatus = StatementSendStatusConsts.CREATE_REJECT;
            sentStatement.ErrorText = errorText;
            return sentStatement;
        }

        /// <summary>
        /// Подготовить EPGUSentStatement для обновления операции.
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="lastEPGUStatementStatus_Id">Идентификатор статуса для подготовки к отправке. Не должен быть null.</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement PrepareUpdateForSend(EPGUSentStatement sentStatement, long? lastEPGUStatementStatus_Id)
        {
            try
            {
                // Unlike the create path, an update must name the status being sent.
                if (!lastEPGUStatementStatus_Id.HasValue)
                    throw new ApplicationException("Пустое значение lastEPGUStatementStatus_Id.");

                sentStatement.UpdateDate = DateTime.Now;
                sentStatement.NewLastEPGUStatementStatus_Id = lastEPGUStatementStatus_Id;
                sentStatement.ErrorText = null;

                // Обнуление СМЭВ-ссылок
                sentStatement.SMEVQuestion_Id = null;
                sentStatement.MessageIdentifier = null;
                return sentStatement;
            }
            catch (Exception e)
            {
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Установка объекту EPGUSentStatement после получения подтверждения об отправке запроса для обновления статуса
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="smevQuestion_Id">Внутренний код вопроса, по которому подтверждается отправка</param>
        /// <param name="smevIdentifier">Идентификатор сообщения в СМЭВ, полученный от СМЭВ</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetUpdateSentStatus(EPGUSentStatement sentStatement, long? smevQuestion_Id, string smevIdentifier)
        {
            sentStatement.SendStatus = StatementSendStatusConsts.UPDATE_SENT;
            sentStatement.UpdateDate = DateTime.Now;
            sentStatement.ErrorText = null;
            sentStatement.SMEVQuestion_Id = smevQuestion_Id;
            sentStatement.MessageIdentifier = smevIdentifier;
            return sentStatement;
        }

        /// <summary>
        /// Перевести объект EPGUSentStatement в состояние «успешная обработка запроса обновления статуса в ЛК»
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetUpdateAcceptStatus(EPGUSentStatement sentStatement)
        {
            sentStatement.SendStatus = StatementSendStatusConsts.UPDATE_ACCEPT;
            sentStatement.ErrorText = null;
            // Promotes the pending status, as on create acceptance.
            sentStatement.LastEPGUStatementStatus_Id = sentStatement.NewLastEPGUStatementStatus_Id;
            return sentStatement;
        }

        /// <summary>
        /// Перевести объект EPGUSentStatement в состояние «ошибка обработки запроса обновления статуса в ЛК»
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="errorText">Описание ошибки, полученное от ЛК</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetUpdateErrorStatus(EPGUSentStatement sentStatement, string errorText)
        {
            sentStatement.SendStatus = StatementSendStatusConsts.UPDATE_ERROR;
            sentStatement.ErrorText = errorText;
            return sentStatement;
        }

        /// <summary>
        /// Перевести объект EPGUSentStatement в состояние «отказ в обработке запроса обновления статуса в ЛК»
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <param name="errorText">Описание отказа, полученное от ЛК</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetUpdateRejectStatus(EPGUSentStatement sentStatement, string errorText)
        {
            sentStatement.SendStatus = StatementSendStatusConsts.UPDATE_REJECT;
            sentStatement.ErrorText = errorText;
            return sentStatement;
        }

        /// <summary>
        /// Перевести объект EPGUSentStatement в состояние «переотправка после ошибки»
        /// </summary>
        /// <param name="sentStatement">Объект EPGUSentStatement.</param>
        /// <returns>Новый sentStatement.</returns>
        public EPGUSentStatement SetResendStatus(EPGUSentStatement sentStatement)
        {
            // Resend is allowed only from an error or reject state; the update or create branch is
            // kept so the resend repeats the same kind of request.
            if (sentStatement.SendStatus == StatementSendStatusConsts.UPDATE_ERROR || sentStatement.SendStatus == StatementSendStatusConsts.UPDATE_REJECT)
            {
                sentStatement.SendStatus = StatementSendStatusConsts.UPDATE_RESEND;
            }
            else if (sentStatement.SendStatus == StatementSendStatusConsts.CREATE_ERROR || sentStatement.SendStatus == StatementSendStatusConsts.CREATE_REJECT)
            {
                sentStatement.SendStatus = StatementSendStatusConsts.CREATE_RESEND;
            }
            else
                throw new ApplicationException("Нельзя выполнить переотправку из статуса " + sentStatement.SendStatus + ".");
            return sentStatement;
        }

        /// <summary>
        /// установить статус СМЭВ для запросов ЛК
        /// </summary>
        /// <param name="idList">Данные по заявлениям</param>
        public void SetListForResend(List<long> idList)
        {
            // Ids not found are skipped; if one record throws, SaveChanges is never reached and
            // none of the list is saved.
            List<EPGUSentStatement> list = epguSentStatementDAO.GetListByIds(idList);
            foreach (var one in list)
            {
                SetResendStatus(one);
            }
            uow.SaveChanges();
        }
    }
}
