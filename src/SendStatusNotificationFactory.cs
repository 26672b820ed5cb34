/*
 * Picks the status notification sender for the region code given at construction: code 48 yields
 * LipetskSendStatusNotification, any other code DefaultSendStatusNotification, which reports
 * success without sending. Each GetSender call creates a new sender; a failure is rethrown with a
 * fixed prefix plus the inner exception's full message text, without keeping the inner exception
 * itself.
 */
using System;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    public class SendStatusNotificationFactory
    {
        private byte _region;

        private SendStatusNotificationFactory()
        {
            
        }

        public SendStatusNotificationFactory(byte regionCode)
        {
            _region = regionCode;
        }

        public BaseSendStatusNotification GetSender ()
        {
            try
            {
                switch (_region)
                {
                    case 48:
                    {
                        return new LipetskSendStatusNotification();
                    }
                    default:
                    {
                        return new DefaultSendStatusNotification();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка получения настроек для отправки СМС по статусам. " + Environment.NewLine + ExceptionHelper.GetFullMessage(ex));
            }                        
        }
    }
}
