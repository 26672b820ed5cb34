using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Фотокопия (файл) ПГУ: документ, привязанный к объекту (заявлению, машине) по Object_Id и ObjectType.
    /// </summary>
    public class EPGUPhotocopy : DomainObject
    {
        /// <summary>
        /// Содержимое файла.
        /// </summary>
        public byte[] Image { get; set; }
        public long? Object_Id { get; set; }
        /// <summary>
        /// Имя класса объекта и вид фотокопии (EPGUPhotocopyTypeConsts).
        /// </summary>
        public string ObjectType { get; set; }
        /// <summary>
        /// Формат файла: "pdf" или "html".
        /// </summary>
        public string Type { get; set; }
        public string PguId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Фотокопия, которую заменяет эта (например, подписанный PDF вместо HTML).
        /// </summary>
        public long? ReplacedPhotocopy_Id { get; set; }
    }
}
