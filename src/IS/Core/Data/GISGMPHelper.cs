using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.Core.Data
{
    /// <summary>
    /// Идентификаторы плательщика для ГИС ГМП.
    /// </summary>
    public static class GISGMPHelper
    {
        /// <summary>
        /// Идентификаторы заявителя по его документу: pattern - строка формата,
        /// {0} - код типа документа (documentType или тип из заявления), {1} - серия и номер без пробелов, {2} - код страны.
        /// </summary>
        public static List<string> GetEPGUStatementIdentity(EPGUStatementView statement, IdentityDocumentType documentType, int countryCode, string pattern)
        {
            var result = new List<string>();
            if (statement == null || string.IsNullOrWhiteSpace(statement.PhysicalIdentityDocumentNumber))
            {
                return result;
            }
            var typeCode = documentType != null ? documentType.Code : statement.PhysicalIdentityDocumentType;
            result.Add(string.Format(pattern, typeCode, statement.PhysicalIdentityDocumentNumber.Replace(" ", string.Empty), countryCode));
            return result;
        }
    }
}
