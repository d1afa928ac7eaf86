/*
 * Holds AdministratorId, a fixed Guid parsed once when the class initializes.
 */
using System;

namespace GALREVAN.Framework.Constants.Constants
{
    public static class UserConstants
    {
        public static readonly Guid AdministratorId = new Guid("00000000-0000-0000-0000-000000000002");
    }
}
