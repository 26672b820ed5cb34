/*
 * Manages EPGU text messages on top of AbstractCRUDBLL, using EPGUTextMessageDAO for both CRUD and
 * listing, with the newest MessageDate first by default. Creation goes through a replaced item
 * strategy. On save, an outgoing message is first sent over SMEV and the returned question id is
 * stored on it before the base save runs. Incoming messages can be marked read by a list of ids.
 */
namespace IS.DaldeNia.BLL.EPGU
{
    using System;
    using System.Collections.Generic;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery;
    using IS.DaldeNia.DAL.EPGU;
    using IS.DaldeNia.DAL.SMEV;
    using IS.DaldeNia.Platform.BLL;
    using IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface;
    using IS.DaldeNia.Platform.BLL.Infrastructure.Enum;
    using IS.DaldeNia.Platform.BLL.Param;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Enum;
    using IS.DaldeNia.Platform.DAL.Common;

    /// <summary>
    /// Бизнес логика описывающая операции над сущностью <see cref="EPGUTextMessage"/> 
    /// </summary>
    public class EPGUTextMessageBLL : AbstractCRUDBLL<EPGUTextMessage, EPGUQueryParam>
    {
        public EPGUTextMessageBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
            // Replaces the default Create strategy with AddEPGUTextMessageGetItemStrategy, which
            // is given this class's CRUD DAO and the same unit of work.
            GetItemStrategyFactory().ReplaceStrategy(ExecuteType.Create, new GetItemForCreateStrategyFactory.AddEPGUTextMessageGetItemStrategy(GetCRUDDAO(), uow));
        }

        /// <summary>
        /// Получение DAO для реализации операций по созданию, чтению, обновлению, удалению данных.
        /// </summary>
        /// <returns> DAO для реализации операций по созданию, чтению, обновлению, удалению данных. </returns>
        public override IAbstractDAO<EPGUTextMessage> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<EPGUTextMessageDAO, IAbstractDAO<EPGUTextMessage>>();
        }

        /// <summary>
        /// Получение DAO для реализации операций над сообщениями
        /// </summary>
        /// <returns> DAO для работы с сообщениями. </returns>
        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<EPGUTextMessageDAO, IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue("MessageDate", OrderType.DESC);
        }
        
        protected override ResultSave SaveContext(EPGUTextMessage item, ResultSave resultSave, QueryParamDeserialize queryParamDeserialize)
        {
            // Only outgoing messages are sent. Incoming ones go straight to the base save.
            // item.Inspector must be loaded, because its FullName is read into the message.
            if (item.IsOutMessage)
            {
                try
                {
                    item.SmevQuestion_Id = (new SMEVAgent()).SendMessageEPGUSmev3(new MessageDTO()
                        {
                            PguId = item.PguId,
                            InspectorName = item.Inspector.FullName,
                            MessageText= item.MessageText,
                            MessageDate = item.MessageDate,
                        });
                }
                catch (Exception ex)
                {
                    // If sending fails, the exception is wrapped and thrown, so the base save is
                    // not reached and this call does not save the message.
                    throw new ApplicationException("Ошибка при сохранении и отправке сообщения!", ex);
                }
            }
            return base.SaveContext(item, resultSave, queryParamDeserialize);
        }

        /// <summary>
        /// Each id is loaded and saved one at a time. Outgoing messages, and messages whose IsRead
        /// is already true, are skipped, so a repeated id changes nothing. Each save uses
        /// ExecuteType.View with a BaseParamValidate.
        /// </summary>
        public void SetReadStatusMessage(List<long> messageList)
        {
            foreach (var messageId in messageList)
            {
				var message = GetById(messageId);
				if (!message.IsOutMessage && message.IsRead != true)
				{
					message.IsRead = true;
					SaveWithPrepareItem(message, ExecuteType.View, null, new BaseParamValidate());
				}
            }
        }
    }
}
