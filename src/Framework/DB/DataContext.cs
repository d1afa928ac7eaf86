/*
 * An Entity Framework Core context that chooses its database provider when it is configured: an
 * in-memory store when testing, otherwise SQL Server or Sqlite according to a type string. The
 * parameterless constructor reads every setting from configuration. The other constructor takes
 * explicit values. It also swaps in a model cache key factory, so contexts with different prefixes
 * get their own cached models.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using GALREVAN.Framework.ApiUtils;

namespace GALREVAN.Framework.DB
{
	public class DataContext : DbContext
	{
		public string Prefix { set; get; }
		public string DatabaseType { set; get; }
	
		public string ConnectionString { set; get; }
		public bool IsTesting { set; get; }

		public DataContext()
        {
			// Only the exact value "HAS_TEST" turns testing on; a missing or different value
			// leaves it false. Prefix stays null with this constructor.
			this.IsTesting = ConfigUtils.GetConfig("DBSettings:IsTesting") == "HAS_TEST";

			this.DatabaseType = ConfigUtils.GetConfig("DBSettings:DbType");

			this.ConnectionString = ConfigUtils.GetConfig("DBSettings:ConnectionString");
		}

		public DataContext(string prefix, string databaseType, string connectionString, bool isTesting = false)
        {
			this.Prefix = prefix;
			this.DatabaseType = databaseType;
			this.ConnectionString = connectionString;
			this.IsTesting = isTesting;
		}

		protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
		{
			// When options were already supplied from outside, this whole block is skipped,
			// including the cache key replacement.
			if (!optionsBuilder.IsConfigured)
			{
				if(IsTesting == true)
                {
					// All testing contexts share the same named in-memory store, so their data is
					// visible to each other.
					optionsBuilder.UseInMemoryDatabase("testDatabase");
				}
				else 
				{					

					//default mssql;

					switch (DatabaseType)
					{


						case "MSSQLDatabase":
							optionsBuilder.UseSqlServer(this.ConnectionString);
							break;
						case "Sqlite":
							optionsBuilder.UseSqlite(this.ConnectionString);
							break;
						// A null or unrecognised type, for example "Postgres", falls back to SQL
						// Server.
						default:
							optionsBuilder.UseSqlServer(this.ConnectionString);
							break;
					}
				}
				
				


				// EF Core by default caches one model per context type. Without this, a second
				// prefix would reuse the model built for the first.
				optionsBuilder.ReplaceService<IModelCacheKeyFactory, DynamicModelCacheKeyFactory>();
			}
		}
	}
	public class DynamicModelCacheKeyFactory : IModelCacheKeyFactory
	{
		public object Create(DbContext context, bool designTime) => Create(context);
		public object Create(DbContext context)
		{
			bool IsTesting = ConfigUtils.GetConfig("DBSettings:IsTesting") == "HAS_TEST";
			string DatabaseType = ConfigUtils.GetConfig("DBSettings:DbType");
			string ConnectionString = ConfigUtils.GetConfig("DBSettings:ConnectionString");

			// A tuple compares by value, so two contexts share a model only if their prefixes and
			// the configured values match. Only Prefix comes from the instance; the other parts
			// are read from configuration.
			if (context is DataContext dataContext) // cast to your specific context type
                return (context.GetType(), dataContext.Prefix, DatabaseType, ConnectionString,IsTesting);
            else
                return context.GetType();
		}
	}

}
