/*
 * Contract for looking up a status type's name by a nullable id.
 */
namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUStatementStatusTypeDAO
    {
        string GetNameById(long? id);
    }
}
