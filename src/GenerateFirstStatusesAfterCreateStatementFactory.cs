/*
 * Chooses the generator that sets a new statement's first statuses from the region code given at
 * construction. GetGenerator returns DaltanixGenerateFirstStatusesAfterCreateStatement for code 76
 * and DefaultGenerateFirstStatusesAfterCreateStatement for any other code, creating a new instance
 * on each call; a failure is rethrown with a fixed prefix.
 */
using System;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    public class GenerateFirstStatusesAfterCreateStatementFactory
    {
        private byte _region;

        private GenerateFirstStatusesAfterCreateStatementFactory()
        {
            
        }

        public GenerateFirstStatusesAfterCreateStatementFactory(byte regionCode)
        {
            _region = regionCode;
        }

        public BaseGenerateFirstStatusesAfterCreateStatement GetGenerator ()
        {
            try
            {
                switch (_region)
                {
                    case 76:
                    {
                        return new DaltanixGenerateFirstStatusesAfterCreateStatement();
                    }
                    default:
                    {
                        return new DefaultGenerateFirstStatusesAfterCreateStatement();
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception is not attached as InnerException; only its full message
                // text, from ExceptionHelper.GetFullMessage, is kept.
                throw new Exception("Ошибка получения настроек для установки стартовых статусов. " + Environment.NewLine + ExceptionHelper.GetFullMessage(ex));
            }                        
        }
    }
}
