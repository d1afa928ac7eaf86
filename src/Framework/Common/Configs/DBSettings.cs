/*
 * Holds a connection string and a DbType text as two settable strings.
 */
namespace GALREVAN.Framework.Common.Configs
{
    public class DBSettings
    {
        public string ConnectionString { get; set; }
        public string DbType { get; set; }
    }
}
