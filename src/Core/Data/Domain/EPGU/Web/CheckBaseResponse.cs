namespace IS.DaldeNia.Core.Data.Domain.EPGU.Web
{
    /// <summary>
    /// Результат разбора ответа на запрос проверки.
    /// </summary>
    public class CheckBaseResponse
    {
        public CheckBaseResponse(long responseId, string message, byte statusId)
        {
            ResponseId = responseId;
            Message = message;
            StatusId = statusId;
        }

        /// <summary>
        /// Id запроса (SMEVQuestion).
        /// </summary>
        public long ResponseId { get; }

        public string Message { get; }

        /// <summary>
        /// 1 - запрос в обработке, 2 - проверка пройдена, 3 - найдено нарушение или ошибка.
        /// </summary>
        public byte StatusId { get; }
    }
}
