using System.Text.RegularExpressions;

namespace IS.DaldeNia.BLL.Common.Parsers
{
    /// <summary>
    /// Разбор и чистка строк.
    /// </summary>
    public static class StringParserAdapter
    {
        /// <summary>
        /// Убирает запятые по краям строки; с removeMultipleCommas подряд идущие запятые (между ними могут быть пробелы)
        /// сводит к одной: "101000,,,Москва," дает "101000,Москва".
        /// </summary>
        public static string RemoveCommas(string value, bool removeMultipleCommas)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (removeMultipleCommas)
            {
                value = Regex.Replace(value, @",(\s*,)+", ",");
            }
            return value.Trim(',', ' ');
        }
    }
}
