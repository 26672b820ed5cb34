namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Кто подает запрос: сам должник или арбитражный управляющий.
    /// </summary>
    public enum ArbitrationTypes
    {
        /// <summary>
        /// Заявитель (должник).
        /// </summary>
        Debtor = 0,
        /// <summary>
        /// Арбитражный управляющий: поиск по его реквизитам.
        /// </summary>
        Empowered = 1,
        /// <summary>
        /// Арбитражный управляющий: распечатка по форме без поиска.
        /// </summary>
        EmpoweredPrintForm = 2
    }
}
