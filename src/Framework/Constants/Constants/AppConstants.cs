/*
 * Holds RootAppId, a fixed Guid that the users example stores as each new user's ApplicationId.
 */
using System;

namespace GALREVAN.Framework.Constants.Constants
{
    public static class AppConstants
    {
        public static readonly Guid RootAppId = new Guid("00000000-0000-0000-0000-000000000001");
    }
}
