namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Виды фотокопий ПГУ: суффикс к имени класса объекта в ObjectType.
    /// </summary>
    public static class EPGUPhotocopyTypeConsts
    {
        public const string RequestInfo = "RequestInfo";
        public const string DecisionAboutSuspension = "DecisionAboutSuspension";
        public const string SvrElectronic = "SvrElectronic";
        public const string CheckupAct = "CheckupAct";
        public const string PositiveDecision = "PositiveDecision";
        public const string NegativeDecision = "NegativeDecision";
    }
}
