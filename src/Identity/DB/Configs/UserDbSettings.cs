/*
 * Identity database settings; everything comes from the inherited DBSettings.
 */
using GALREVAN.Framework.Common.Configs;

namespace GALREVAN.Identity.DB.Configs
{
    public class UserDbSettings : DBSettings
    {
        public UserDbSettings() : base()
        { }

    }
}
