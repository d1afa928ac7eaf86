/*
 * Checks which database the framework DatabaseFactory opens (in-memory, SQLite or SQL Server), and
 * with which context type and connection string, as the DBSettings and UserDBSettings environment
 * variables change. The constructor snapshots those variables into _saved, and Dispose writes them
 * back. xUnit runs each test in a fresh instance, so every test starts from the process's own
 * values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.DB.Repositories;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.DB.Entities;
using Xunit;

namespace GALREVAN.Tests
{
    // These tests change settings through environment variables, so nothing else runs meanwhile.
    [CollectionDefinition(nameof(DataContextTests), DisableParallelization = true)]
    public class SettingsCollection
    {
    }

    /// <summary>
    /// The name must match the CollectionDefinition above for these tests to run one at a time.
    /// </summary>
    [Collection(nameof(DataContextTests))]
    public sealed class DataContextTests : IDisposable
    {
        /// <summary>
        /// Every variable a test here writes must be listed, or its value would leak into later
        /// tests.
        /// </summary>
        private static readonly string[] Keys =
        {
            "DBSettings__IsTesting", "DBSettings__DbType", "DBSettings__ConnectionString", "UserDBSettings__ConnectionString"
        };

        /// <summary>
        /// A variable that is unset is saved as null, and writing null back in Dispose removes it
        /// again.
        /// </summary>
        private readonly Dictionary<string, string> _saved = Keys.ToDictionary(x => x, Environment.GetEnvironmentVariable);

        public void Dispose()
        {
            foreach (var setting in _saved)
            {
                Environment.SetEnvironmentVariable(setting.Key, setting.Value);
            }
        }

        private static void Set(string isTesting, string dbType, string connectionString)
        {
            Environment.SetEnvironmentVariable("DBSettings__IsTesting", isTesting);
            Environment.SetEnvironmentVariable("DBSettings__DbType", dbType);
            Environment.SetEnvironmentVariable("DBSettings__ConnectionString", connectionString);
        }

        [Fact]
        public void ModuleContextTakesTheDatabaseThatTheSettingsChoose()
        {
            // With HAS_TEST the factory is expected to give an in-memory context even though
            // DbType names Sqlite.
            Set("HAS_TEST", "Sqlite", null);
            var factory = new Framework.DB.DatabaseFactory("module");
            Assert.Equal("module", factory.GetPrefix());
            Assert.Equal("module", Assert.IsType<DataContext>(factory.GetDbContext()).Prefix);
            Assert.True(factory.GetDbContext().Database.IsInMemory());

            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            Set("NO_TEST", "Sqlite", null);
            try
            {
                var sqlite = new Framework.DB.DatabaseFactory("module", "Data Source=" + file).GetDbContext();
                sqlite.Database.ExecuteSqlRaw("CREATE TABLE probe (id INTEGER)");
                Assert.True(sqlite.Database.IsSqlite());
                // A non-empty file shows the context wrote to the given path rather than somewhere
                // else.
                Assert.True(new FileInfo(file).Length > 0);
            }
            finally
            {
                File.Delete(file);
            }

            // With IsTesting unset and a DbType other than Sqlite, the factory should give SQL
            // Server with DBSettings__ConnectionString.
            Set(null, "Other", "Data Source=localhost;Initial Catalog=fallback");
            var sqlServer = new Framework.DB.DatabaseFactory("module").GetDbContext();
            Assert.True(sqlServer.Database.IsSqlServer());
            // Ending the expected prefix at a semicolon allows further keys after the given ones.
            Assert.StartsWith("Data Source=localhost;Initial Catalog=fallback;", sqlServer.Database.GetConnectionString());
        }

        [Fact]
        public void EachPrefixGetsAModelOfItsOwn()
        {
            Set("HAS_TEST", null, null);
            var first = new Framework.DB.DatabaseFactory("first").GetDbContext();

            // Distinct prefixes must yield distinct models, while a second factory with the same
            // prefix reuses the first one's model.
            Assert.NotSame(first.Model, new Framework.DB.DatabaseFactory("second").GetDbContext().Model);
            Assert.Same(first.Model, new Framework.DB.DatabaseFactory("first").GetDbContext().Model);
        }

        [Fact]
        public void FrameworkFactoryGivesTheUserDatabaseOnSqlServer()
        {
            Environment.SetEnvironmentVariable("UserDBSettings__ConnectionString", "Data Source=localhost;Initial Catalog=users");
            // The parameterless factory is expected to open the user database from
            // UserDBSettings__ConnectionString instead of a module one.
            var factory = new Framework.DB.DatabaseFactory();
            var context = Assert.IsType<UsersManagementDataContext>(factory.GetDbContext());

            Assert.True(context.Database.IsSqlServer());
            Assert.StartsWith("Data Source=localhost;Initial Catalog=users;", context.Database.GetConnectionString());
            Assert.Contains("CREATE TABLE [Users] (", context.Database.GenerateCreateScript());
            var query = new LegacyUnitOfWork(factory).GetRepository<IdmUser>().GetAll().Where(x => x.UserName == "alice");
            Assert.Contains("FROM [Users] AS [u]", query.ToQueryString());
        }
    }
}
