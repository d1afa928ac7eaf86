/*
 * Builds one identity data context when constructed, choosing PostgreSQL or SQL Server from the
 * settings, and returns that same instance to every caller. Both GetDbContext overloads hand back
 * the shared context, so all users of one factory share its change tracking.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Npgsql.Internal;
using GALREVAN.Identity.DB.Configs;
using Serilog;
using System.Data.Common;
using System.Runtime;
using System.Transactions;

namespace GALREVAN.Identity.DB
{
    public class DatabaseFactory : GALREVAN.Framework.DB.SeedWork.DefaultDatabaseFactory,
        GALREVAN.Framework.DB.SeedWork.IDatabaseFactory
        , GALREVAN.Framework.DB.Repositories.ILegacyDatabaseFactory
    {
        private readonly DbContext _dataContext;
        private readonly UserDbSettings _userDBSettings;

        public DatabaseFactory(UserDbSettings userDBSettings)
        {
            _userDBSettings = userDBSettings;

            DbContextOptionsBuilder<UsersManagementDataContext> options = new DbContextOptionsBuilder<UsersManagementDataContext>();
            // Only the exact string "PostgreDatabase" selects Npgsql; any other value, including
            // null, falls back to SQL Server.
            if (userDBSettings.DbType == "PostgreDatabase")
            {
                options.UseNpgsql(_userDBSettings.ConnectionString);
            }
            else
            {
                options.UseSqlServer(_userDBSettings.ConnectionString);
            }
            _dataContext = new UsersManagementDataContext(options.Options);
        }

        public string Id { set; get; }

        public DbContext GetDbContext()
        {
            return _dataContext;
        }

        /// <summary>
        /// The settings argument is ignored; the context built in the constructor is returned
        /// regardless of what is passed.
        /// </summary>
        public override DbContext GetDbContext(string dbSettings)
        {
            return _dataContext;
        }
    }
}
