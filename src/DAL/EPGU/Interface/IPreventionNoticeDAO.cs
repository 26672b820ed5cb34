namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IPreventionNoticeDAO
    {
        /// <summary>
        /// Добавить строку заявителя с текущим временем или обновить её время.
        /// </summary>
        void AddOrUpdateLastNoticeDatetime(long person_Id);
    }
}
