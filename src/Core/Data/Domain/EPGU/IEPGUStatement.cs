using System;

namespace IS.DaldeNia.Core.Data.Domain.EPGU
{
    /// <summary>
    /// Заявление ЕПГУ.
    /// </summary>
    public interface IEPGUStatement : IEPGUPhysicalTarget, IEPGUBaseJuridicalTarget
    {
        long Id { get; set; }

        /// <summary>
        /// Номер заявления на портале.
        /// </summary>
        string PguId { get; set; }

        /// <summary>
        /// Номер заявления в личном кабинете заявителя.
        /// </summary>
        string CustomClaimNumber { get; set; }

        /// <summary>
        /// Код инспекции, в которую подано заявление.
        /// </summary>
        string Inspectorate { get; set; }

        /// <summary>
        /// Код инспекции, создавшей заявление.
        /// </summary>
        string CreatedInspectorate { get; set; }

        /// <summary>
        /// Заявитель - физическое лицо.
        /// </summary>
        bool IsPhysical { get; set; }

        /// <summary>
        /// Вид физического лица (PhysicalPersonTypeConsts).
        /// </summary>
        int? PhysicalPersonGroup { get; set; }

        string PhysicalInn { get; set; }
        string PhysicalOgrn { get; set; }
        string PhysicalIdentityDocumentNumber { get; set; }
        DateTime? PhysicalIdentityDocumentIssueDate { get; set; }
        string JuridicalInn { get; set; }
        string JuridicalOgrn { get; set; }
    }
}
