using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление, последний статус которого нужно отправить в личный кабинет.
    /// </summary>
    public class StatementForSendDTO
    {
        public string PguId { get; set; }

        /// <summary>
        /// Id заявления в таблице его группы услуг.
        /// </summary>
        public long Statement_Id { get; set; }

        public long? EPGUServiceGroup_Id { get; set; }

        public string ServiceCode { get; set; }

        /// <summary>
        /// Id записи об отправке; null - запись ещё не создана (EPGUSentStatementBLL.CreateNew).
        /// </summary>
        public long? EPGUSentStatement_Id { get; set; }

        /// <summary>
        /// Состояние отправки (StatementSendStatusConsts); null - не отправлялось.
        /// </summary>
        public int? SendStatus { get; set; }

        /// <summary>
        /// Id последнего статуса заявления, который нужно отправить.
        /// </summary>
        public long EPGUStatementStatus_Id { get; set; }

        public long? StatusCode { get; set; }

        public DateTime? StatusChangeDate { get; set; }

        public string Note { get; set; }
    }
}
