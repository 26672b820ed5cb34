using System;

namespace IS.DaldeNia.DAL.EPGU.Helper
{
    /// <summary>
    /// Вспомогательные методы обмена с ЕПГУ.
    /// </summary>
    public static class EPGUHelper
    {
        /// <summary>
        /// Читаемый текст ошибки запроса, не зарегистрированного в СМЭВ: текст ответа без
        /// крайних пробелов, не длиннее 900 символов.
        /// </summary>
        public static string SetResultText900(string resultText)
        {
            if (String.IsNullOrWhiteSpace(resultText))
                return "Запрос не был зарегистрирован в СМЭВ.";
            string text = resultText.Trim();
            return text.Length > 900 ? text.Substring(0, 900) : text;
        }
    }
}
