namespace IS.DaldeNia.Core.Data.Consts.EPGU
{
    /// <summary>
    /// Состояния отправки статусов заявления в личный кабинет (EPGUSentStatement.SendStatus).
    /// </summary>
    public static class StatementSendStatusConsts
    {
        /// <summary>
        /// Запрос создания отправлен в СМЭВ.
        /// </summary>
        public const int CREATE_SENT = 1;

        /// <summary>
        /// Запрос создания принят ЛК.
        /// </summary>
        public const int CREATE_ACCEPT = 2;

        /// <summary>
        /// Ошибка обработки запроса создания в ЛК.
        /// </summary>
        public const int CREATE_ERROR = 3;

        /// <summary>
        /// Отказ в обработке запроса создания в ЛК.
        /// </summary>
        public const int CREATE_REJECT = 4;

        /// <summary>
        /// Запрос создания подготовлен к переотправке.
        /// </summary>
        public const int CREATE_RESEND = 5;

        /// <summary>
        /// Запрос обновления принят ЛК.
        /// </summary>
        public const int UPDATE_ACCEPT = 6;

        /// <summary>
        /// Ошибка обработки запроса обновления в ЛК.
        /// </summary>
        public const int UPDATE_ERROR = 7;

        /// <summary>
        /// Отказ в обработке запроса обновления в ЛК.
        /// </summary>
        public const int UPDATE_REJECT = 8;

        /// <summary>
        /// Запрос обновления подготовлен к переотправке.
        /// </summary>
        public const int UPDATE_RESEND = 9;

        /// <summary>
        /// Запрос обновления отправлен в СМЭВ.
        /// </summary>
        public const int UPDATE_SENT = 10;
    }
}
