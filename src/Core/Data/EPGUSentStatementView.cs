/*
 * View row for one status send of a statement: PguId, service group, inspectorate, creation time,
 * a nullable send status code and an error text.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Реестр отправок статусов заявлений ЕПГУ (представление).
    /// </summary>
    public class EPGUSentStatementView : DomainObject
    {
        public string PguId { get; set; }
        public long? EPGUServiceGroup_Id { get; set; }
        public string EPGUServiceGroupName { get; set; }
        public long Inspectorate_Id { get; set; }
        public string InspectorateName { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? SendStatus { get; set; }
        public string ErrorText { get; set; }
    }
}
