using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Отправка статусов заявления ЕПГУ в личный кабинет заявителя.
    /// </summary>
    public class EPGUSentStatement : DomainObject
    {
        /// <summary>
        /// Id заявления в таблице его группы услуг.
        /// </summary>
        public long? Statement_Id { get; set; }

        public long? EPGUServiceGroup_Id { get; set; }

        public string PguId { get; set; }

        public long Inspectorate_Id { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// Состояние отправки (StatementSendStatusConsts).
        /// </summary>
        public int? SendStatus { get; set; }

        public string ErrorText { get; set; }

        /// <summary>
        /// Статус, принятый ЛК.
        /// </summary>
        public long? LastEPGUStatementStatus_Id { get; set; }

        /// <summary>
        /// Статус, отправленный в ЛК и ещё не принятый.
        /// </summary>
        public long? NewLastEPGUStatementStatus_Id { get; set; }

        public long? SMEVQuestion_Id { get; set; }

        public string MessageIdentifier { get; set; }

        public string LkIdentifier { get; set; }
    }
}
