/*
 * View row linking a portal office code to one inspectorate, carrying the inspectorate's Id, code
 * and name so lists need no further join.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Список сопоставлений подразделений портала инспекциям (представление).
    /// </summary>
    public class EPGUInspectorateMappingViewNew : DomainObject
    {
        public string EPGUOfficeCode { get; set; }
        public long Inspectorate_Id { get; set; }
        public string InspectorateCode { get; set; }
        public string InspectorateName { get; set; }
    }
}
