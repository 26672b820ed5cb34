/*
 * Contract for statements whose applicant is an organisation: a name plus an address split into
 * index, district, region district, city, village, street, house, building and apartment, all
 * plain strings.
 */
namespace IS.DaldeNia.Core.Data.Domain.EPGU
{
    /// <summary>
    /// Наименование и адрес заявителя - юридического лица.
    /// </summary>
    public interface IEPGUBaseJuridicalTarget
    {
        string JuridicalName { get; set; }
        string JuridicalIndex { get; set; }
        string JuridicalDistrict { get; set; }
        string JuridicalRegionDistrict { get; set; }
        string JuridicalCity { get; set; }
        string JuridicalVillage { get; set; }
        string JuridicalStreet { get; set; }
        string JuridicalHouseNumber { get; set; }
        string JuridicalBuilding { get; set; }
        string JuridicalApartmentNumber { get; set; }
    }
}
