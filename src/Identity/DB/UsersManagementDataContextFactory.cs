/*
 * A design-time factory that EF Core tooling uses to create the users-management context on SQL
 * Server. The parameterless constructor supplies fixed settings. The other constructor accepts
 * injected settings.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using GALREVAN.Framework.Common.Configs;

namespace GALREVAN.Identity.DB
{
    public class UsersManagementDataContextFactory : IDesignTimeDbContextFactory<UsersManagementDataContext>
    {
        private readonly DBSettings _dBSettings;
        public UsersManagementDataContextFactory()
        {
            _dBSettings = new DBSettings()
            {
                ConnectionString = @"Server=203.0.113.10,49081;Database=app-db-00-01;User Id=app_user;Password=<password>;"
            };
        }
        public UsersManagementDataContextFactory(DBSettings dBSettings)
        {
            _dBSettings = dBSettings;
        }
        /// <summary>
        /// The args are ignored. Each call builds new options and returns a new context.
        /// </summary>
        public UsersManagementDataContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<UsersManagementDataContext>();
            optionsBuilder.UseSqlServer(_dBSettings.ConnectionString);
            
            return new UsersManagementDataContext(optionsBuilder.Options);
        }
    }
}
