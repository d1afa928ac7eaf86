using System;
using Npgsql;
using GALREVAN.Identity.DB.Configs;

namespace GALREVAN.Tests
{
    public static class TestDatabase
    {
        /// <summary>
        /// User database settings for a PostgreSQL database of the caller's own, named after the
        /// one in GALREVAN_TEST_DB (localhost by default).
        /// </summary>
        public static UserDbSettings Settings(string name)
        {
            var builder = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("GALREVAN_TEST_DB")
                ?? "Host=localhost;Username=galrevan;Password=galrevan;Database=galrevan");
            builder.Database += "_" + name;
            return new UserDbSettings { DbType = "PostgreDatabase", ConnectionString = builder.ConnectionString };
        }
    }
}
