/*
 * Contract for notifying about a statement status; returns a success flag.
 */
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.BLL.EPGU
{    
    public abstract class BaseSendStatusNotification   
    {
        public abstract bool SendStatusNotification(EPGUStatementStatus status);
    }
}
