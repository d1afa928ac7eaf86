/*
 * Creates one DbContext when the factory is constructed and holds it. Every GetDbContext call
 * returns that same instance. The parameterless constructor builds a users-management context on
 * SQL Server. The prefix constructors build a DataContext from the DB settings.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.Framework.DB.SeedWork;
using GALREVAN.Identity.DB;
using System;

namespace GALREVAN.Framework.DB
{
	public class DatabaseFactory : IDatabaseFactory
	{
		private readonly DbContext _dataContext;
		public string Prefix;
		/// <summary>
		/// Prefix and Id remain null with this constructor.
		/// </summary>
		public DatabaseFactory()
		{
			var optionsBuilder = new DbContextOptionsBuilder<UsersManagementDataContext>();
			optionsBuilder.UseSqlServer(ConfigUtils.GetConfig("UserDBSettings:ConnectionString"));
			_dataContext = new UsersManagementDataContext(optionsBuilder.Options);     
		}
		public DatabaseFactory(string prefix):this(prefix,"")
		{

		}

		public DatabaseFactory(string prefix, string connectionstring)
		{
			Prefix = prefix;		



			bool IsTesting = ConfigUtils.GetConfig("DBSettings:IsTesting") == "HAS_TEST";

			string DatabaseType = ConfigUtils.GetConfig("DBSettings:DbType");

			// A null or empty argument means the connection string from configuration is used.
			if (string.IsNullOrEmpty(connectionstring))
			{
				connectionstring = ConfigUtils.GetConfig("DBSettings:ConnectionString") ;
			}


			_dataContext = new DataContext(prefix, DatabaseType, connectionstring, IsTesting);

			// The seed is the current millisecond, so factories created in the same millisecond
			// get the same Id, from 0 to 999999.
			Id = new Random(DateTime.Now.Millisecond).Next(1000000).ToString();
		}
		public string Id { set; get; }
		public DbContext GetDbContext()
		{
			return _dataContext;
		}

		public string GetPrefix()
		{
			return Prefix;
		}

	}
}
