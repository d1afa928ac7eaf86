/*
 * Migration runs first so the Users table exists before any handler call. Each handler call builds
 * its own LegacyUnitOfWork, so the user renamed below is loaded by one handler and updated by
 * another. Every response, success or error, goes through Print as indented JSON.
 */
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Serilog;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Constants.Constants;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.DB.Repositories;
using DatabaseFactory = GALREVAN.Identity.DB.DatabaseFactory;
using GALREVAN.Identity.DB.Configs;
using GALREVAN.Identity.DB.Entities;

namespace UsersExample
{
    /// <summary>
    /// A host's part: reads UserDbSettings, migrates the user database, creates the users named on
    /// the command line, prints a page of users, renames one and deletes one.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            Log.Logger = new LoggerConfiguration()
                .WriteTo.Console(outputTemplate:
                    "[{Level:u3}] {Message:lj} (ApplicationId {ApplicationId}, UserId {UserId}){NewLine}")
                .CreateLogger();

            var settings = new UserDbSettings
            {
                DbType = ConfigUtils.GetConfig("UserDbSettings:DbType"),
                ConnectionString = ConfigUtils.GetConfig("UserDbSettings:ConnectionString")
            };
            new DatabaseFactory(settings).GetDbContext().Database.Migrate();

            // One context per request, as a web host scopes it.
            DbHandler<IdmUser, IdmUser, PaginationRequest> Handler() =>
                new DbHandler<IdmUser, IdmUser, PaginationRequest>(new LegacyUnitOfWork(new DatabaseFactory(settings)));

            // With no arguments no users are created, and the page below shows only existing rows.
            foreach (var userName in args)
            {
                var user = new IdmUser { UserName = userName, Name = userName, ApplicationId = AppConstants.RootAppId };
                Print(await Handler().CreateAsync(user, "UserName"));
            }

            // x => true keeps every row, and Page 1 with Size 10 asks for the first ten users in
            // UserName order.
            var page = await Handler().GetPageAsync(x => true, new PaginationRequest { Page = 1, Size = 10, Sort = "UserName" });
            Print(page);
            // Any other response type, such as a ResponseError, skips the rename and the delete.
            // More than one row makes the first and last entries two different users.
            if (page is ResponsePagination<IdmUser> users && users.Data.Content.Count > 1)
            {
                var renamed = users.Data.Content[0];
                renamed.Name += " (đã đổi tên)";
                Print(await Handler().UpdateAsync(renamed.Id, renamed, "UserName"));
                Print(await Handler().DeleteAsync(users.Data.Content[users.Data.Content.Count - 1].Id));
            }
        }

        private static void Print(Response response)
        {
            // Newtonsoft serializes the runtime type, so subclass properties such as Data or Id
            // appear. Code prints as its number, e.g. 200.
            Console.WriteLine(JsonConvert.SerializeObject(response, Formatting.Indented));
        }
    }
}
