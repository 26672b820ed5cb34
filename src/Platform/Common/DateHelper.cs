namespace IS.DaldeNia.Platform.Common
{
    public static class DateHelper
    {
        private static readonly string[] Months =
        {
            "января", "февраля", "марта", "апреля", "мая", "июня",
            "июля", "августа", "сентября", "октября", "ноября", "декабря"
        };

        /// <summary>
        /// Название месяца (1-12) в родительном падеже, как в дате документа: «5» мая.
        /// </summary>
        public static string GetStringMonth(int month)
        {
            return Months[month - 1];
        }
    }
}
