// Stand-in for the Alpha.Util logging library, which no registry serves: Logger.Error hands the
// message to log4net, which the program configures at start.
using log4net;

namespace Alpha.Util.Log
{
    public static class Logger
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Logger));

        public static void Error(string mensaje)
        {
            log.Error(mensaje);
        }
    }
}
