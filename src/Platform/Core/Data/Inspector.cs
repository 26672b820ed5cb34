/*
 * Entities for inspectors, their roles and the rights list the business layer is built with. An
 * inspector's roles come through InspectorRole rows, each linking one inspector to one role.
 */
using System.Collections.Generic;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Инспектор.
    /// </summary>
    public class Inspector : DomainObject
    {
        public string FullName { get; set; }
        public string InitialsName { get; set; }
        public string Post { get; set; }
        /// <summary>
        /// Nullable, so an inspector may belong to no inspectorate.
        /// </summary>
        public long? Inspectorate_Id { get; set; }
        public Inspectorate Inspectorate { get; set; }
        public ICollection<InspectorRole> InspectorRole { get; set; }
    }

    /// <summary>
    /// Роль инспектора.
    /// </summary>
    public class InspectorRole : DomainObject
    {
        public long Inspector_Id { get; set; }
        public Inspector Inspector { get; set; }
        public long Role_Id { get; set; }
        public Role Role { get; set; }
    }

    /// <summary>
    /// Роль.
    /// </summary>
    public class Role : DomainObject
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Права пользователя.
    /// </summary>
    public class UserRights
    {
    }
}
