/*
 * Checks the Identity DatabaseFactory's choice of provider by DbType and the user database
 * migrations, on a PostgreSQL database of its own that is dropped before and after. It also checks
 * the SQL Server script from the design-time factory.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.DB.Configs;
using GALREVAN.Identity.DB.Entities;
using Xunit;

namespace GALREVAN.Tests
{
    public class UserDatabaseTests
    {
        [Fact]
        public void OpensTheUserDatabaseByDbTypeAndMigratesItUpAndBack()
        {
            var factory = new DatabaseFactory(TestDatabase.Settings("userdb"));
            var context = (UsersManagementDataContext)factory.GetDbContext();
            // The argument to GetDbContext makes no difference: the same context comes back.
            Assert.Same(context, factory.GetDbContext("other"));
            Assert.True(context.Database.IsNpgsql());
            // "Postgres" is not taken as PostgreSQL; this context ends up on SQL Server.
            Assert.True(new DatabaseFactory(new UserDbSettings { DbType = "Postgres" }).GetDbContext().Database.IsSqlServer());

            context.Database.EnsureDeleted();
            try
            {
                context.Database.Migrate();
                // EF Core maps a scalar SqlQuery result from a column named Value, hence the
                // alias.
                var tables = context.Database
                    .SqlQuery<string>($"SELECT table_name AS \"Value\" FROM information_schema.tables WHERE table_schema = 'public'")
                    .ToList();
                // The listed tables must all exist; others, such as the migrations history, may
                // exist too.
                Assert.Subset(tables.ToHashSet(), new[] { "Application", "bsd_Navigation", "bsd_Navigation_Map_Role",
                    "bsd_Parameter", "Rights", "Roles", "Users", "Right_Map_Role", "Right_Map_User", "User_Map_Role" }.ToHashSet());
                // After all migrations, IsSuperUser is a nullable boolean.
                Assert.Equal("boolean YES", SuperUserColumn(context));

                context.Users.Add(new IdmUser { UserName = "kept", Name = "kept", IsSuperUser = true });
                context.SaveChanges();
                // Migrating to this earlier migration reverts later ones, which must drop the
                // column while keeping the saved row.
                context.GetService<IMigrator>().Migrate("20200702180013_ModifyDB");
                Assert.Null(SuperUserColumn(context));
                Assert.Equal(1, context.Users.Count());
            }
            finally
            {
                context.Database.EnsureDeleted();
            }
        }

        [Fact]
        public void DesignTimeFactoryScriptsTheUsersTableThenTheSuperUserColumn()
        {
            using var context = new UsersManagementDataContextFactory().CreateDbContext(new string[0]);
            var script = context.GetService<IMigrator>().GenerateScript();

            Assert.Contains("CREATE TABLE [Users] (", script);
            // The table must be created before the migration that adds the column runs.
            Assert.True(script.IndexOf("CREATE TABLE [Users] (") < script.IndexOf("ALTER TABLE [Users] ADD [IsSuperUser] bit NULL;"));
        }

        private static string SuperUserColumn(DbContext context)
        {
            // SingleOrDefault yields null when the column does not exist.
            return context.Database
                .SqlQuery<string>($"SELECT data_type || ' ' || is_nullable AS \"Value\" FROM information_schema.columns WHERE table_name = 'Users' AND column_name = 'IsSuperUser'")
                .SingleOrDefault();
        }
    }
}
