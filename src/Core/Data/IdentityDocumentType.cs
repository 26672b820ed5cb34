using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Вид документа, удостоверяющего личность (справочник).
    /// </summary>
    public class IdentityDocumentType : DomainObject
    {
        public int Code { get; set; }
        public string Name { get; set; }
    }
}
