/*
 * Read-only view row listing a car registration statement by its portal PguId, service code,
 * statement date and inspectorate string, with no cars attached.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на регистрацию техники (представление).
    /// </summary>
    public class EPGUCarRegistrationStatementView : DomainObject
    {
        public string PguId { get; set; }
        public string ServiceCode { get; set; }
        public DateTime? StatementDate { get; set; }
        public string Inspectorate { get; set; }
    }
}
