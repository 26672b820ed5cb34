using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Сообщение заявителю на ЕПГУ для отправки через СМЭВ.
    /// </summary>
    public class MessageDTO
    {
        /// <summary>
        /// Идентификатор заявления на ЕПГУ.
        /// </summary>
        public string PguId { get; set; }

        /// <summary>
        /// ФИО инспектора.
        /// </summary>
        public string InspectorName { get; set; }

        public string MessageText { get; set; }

        public DateTime MessageDate { get; set; }
    }
}
