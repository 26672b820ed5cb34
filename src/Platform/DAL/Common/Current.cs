using System.Collections.Generic;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// The signed-in user, set by the caller (the web application per request).
    /// </summary>
    public static class Current
    {
        public static Inspector Inspector { get; set; }
        public static Inspectorate Inspectorate { get; set; }
        public static long? Inspectorate_Id => Inspectorate?.Id;
        public static List<UserRights> UserRights { get; set; }
    }
}
