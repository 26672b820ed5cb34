/*
 * Contract for statements whose applicant is a person: surname, first name and middle name as
 * separate strings, plus the same split address fields as IEPGUBaseJuridicalTarget, each with the
 * Physical prefix.
 */
namespace IS.DaldeNia.Core.Data.Domain.EPGU
{
    /// <summary>
    /// ФИО и адрес заявителя - физического лица.
    /// </summary>
    public interface IEPGUPhysicalTarget
    {
        string PhysicalSurname { get; set; }
        string PhysicalFirstname { get; set; }
        string PhysicalMiddlename { get; set; }
        string PhysicalIndex { get; set; }
        string PhysicalDistrict { get; set; }
        string PhysicalRegionDistrict { get; set; }
        string PhysicalCity { get; set; }
        string PhysicalVillage { get; set; }
        string PhysicalStreet { get; set; }
        string PhysicalHouseNumber { get; set; }
        string PhysicalBuilding { get; set; }
        string PhysicalApartmentNumber { get; set; }
    }
}
