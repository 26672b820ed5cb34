namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Группы физических лиц заявления.
    /// </summary>
    public static class PhysicalPersonTypeConsts
    {
        /// <summary>
        /// Индивидуальный предприниматель.
        /// </summary>
        public const int IP = 2;
    }
}
