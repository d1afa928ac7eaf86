namespace GALREVAN.Framework.Constants
{
    public static class NameConstants
    {
        /// <summary>
        /// The module name of a user-management entity, as the log shows it; null for any other type.
        /// </summary>
        public static string GetModuleName(string entityFullName)
        {
            switch (entityFullName)
            {
                case "GALREVAN.Identity.DB.Entities.IdmUser":
                    return "người dùng";
                case "GALREVAN.Identity.DB.Entities.IdmRole":
                    return "vai trò";
                case "GALREVAN.Identity.DB.Entities.IdmRight":
                    return "quyền";
                case "GALREVAN.Identity.DB.BsdNavigation":
                    return "điều hướng";
                default:
                    return null;
            }
        }
    }
}
