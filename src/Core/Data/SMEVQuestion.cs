using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Запрос в СМЭВ, сохранённый для отправки службой обмена, и её ответ.
    /// </summary>
    public class SMEVQuestion : DomainObject
    {
        /// <summary>
        /// Вид запроса.
        /// </summary>
        public string QuestionType { get; set; }

        /// <summary>
        /// Содержимое запроса (JSON).
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// Телефон получателя SMS.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Идентификатор заявления на ЕПГУ.
        /// </summary>
        public string PguId { get; set; }

        /// <summary>
        /// Дата запроса.
        /// </summary>
        public DateTime QuestionDate { get; set; }

        /// <summary>
        /// Ответ получен.
        /// </summary>
        public bool IsGotResult { get; set; }

        /// <summary>
        /// Краткий текст ответа.
        /// </summary>
        public string ShortResultText { get; set; }

        /// <summary>
        /// Полный текст ответа.
        /// </summary>
        public string ResultText { get; set; }
    }
}
