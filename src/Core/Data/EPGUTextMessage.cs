using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Текстовое сообщение по заявлению ЕПГУ (входящее от заявителя или исходящее от инспектора).
    /// </summary>
    public class EPGUTextMessage : DomainObject
    {
        /// <summary>
        /// Идентификатор заявления на ЕПГУ.
        /// </summary>
        public string PguId { get; set; }

        public string MessageText { get; set; }

        public DateTime MessageDate { get; set; }

        /// <summary>
        /// Исходящее (от инспектора) сообщение.
        /// </summary>
        public bool IsOutMessage { get; set; }

        /// <summary>
        /// Прочитано инспектором.
        /// </summary>
        public bool? IsRead { get; set; }

        /// <summary>
        /// Статус отправки.
        /// </summary>
        public string SendStatus { get; set; }

        /// <summary>
        /// Запрос в СМЭВ, которым отправлено сообщение.
        /// </summary>
        public long? SmevQuestion_Id { get; set; }

        public long? Inspector_Id { get; set; }

        /// <summary>
        /// Инспектор, написавший сообщение.
        /// </summary>
        public Inspector Inspector { get; set; }
    }
}
