using System;
using System.Text.Json;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.SMEV
{
    /// <summary>
    /// Сторона модуля в обмене через СМЭВ: каждый запрос сохраняется как <see cref="SMEVQuestion"/>,
    /// который доставляет служба обмена.
    /// </summary>
    public class SMEVAgent
    {
        /// <summary>
        /// Ставит сообщение заявителю в очередь на отправку на ЕПГУ.
        /// </summary>
        /// <returns>Идентификатор запроса в СМЭВ.</returns>
        public long SendMessageEPGUSmev3(MessageDTO message)
        {
            return AddQuestion(nameof(SendMessageEPGUSmev3), JsonSerializer.Serialize(message), null, message.PguId);
        }

        /// <summary>
        /// Ставит SMS заявителю о статусе заявления в очередь на отправку.
        /// </summary>
        public bool SendSMSStatusMessage(EPGUStatementStatusForSMSDTO info)
        {
            AddQuestion(nameof(SendSMSStatusMessage), JsonSerializer.Serialize(info), info.PhoneForSMS, info.StatementNumber);
            return true;
        }

        /// <summary>
        /// Сохраняет запрос в своей единице работы и возвращает его идентификатор.
        /// </summary>
        private long AddQuestion(string questionType, string payload, string phone, string pguId)
        {
            using (var uow = new UnitOfWork())
            {
                var question = new SMEVQuestion
                {
                    QuestionType = questionType,
                    Payload = payload,
                    Phone = phone,
                    PguId = pguId,
                    QuestionDate = DateTime.Now,
                };
                new AbstractDAO<SMEVQuestion>(uow).Add(question);
                uow.SaveChanges();
                return question.Id;
            }
        }
    }
}
