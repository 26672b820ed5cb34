/*
 * Fallback status notifier that sends nothing and always reports success by returning true.
 */
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.BLL.EPGU
{
    public class DefaultSendStatusNotification : BaseSendStatusNotification
    {
        public override bool SendStatusNotification(EPGUStatementStatus status)
        {
            return true;
        }
    }
}
