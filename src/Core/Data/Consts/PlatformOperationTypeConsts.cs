namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Виды операций платформы (Id типа операции).
    /// </summary>
    public static class PlatformOperationTypeConsts
    {
        /// <summary>
        /// Снятие аттракциона с учета.
        /// </summary>
        public const long AttractionDeregistrationOperation = 2;
    }
}
