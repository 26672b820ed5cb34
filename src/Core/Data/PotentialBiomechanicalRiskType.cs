using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Справочник классов потенциального биомеханического риска аттракционов.
    /// </summary>
    public class PotentialBiomechanicalRiskType : DomainObject
    {
        public string Title { get; set; }
        public string Code { get; set; }
    }
}
