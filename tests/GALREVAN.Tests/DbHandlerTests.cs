/*
 * Runs DbHandler's create, update, delete, find and list calls against a PostgreSQL database. The
 * MigratedUserDatabase fixture drops and migrates that database once for the class and drops it
 * again afterwards. Every call goes through a new Handler, so each step reads the database rather
 * than state left in an earlier unit of work. xUnit builds a new class instance per test, so each
 * test tags its users with its own _appId and uses its own user names, which keeps tests apart
 * inside the shared database. The last test swaps the global Serilog logger to capture what the
 * writes log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Constants.Constants;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.DB.Repositories;
using GALREVAN.Identity.DB.Configs;
using GALREVAN.Identity.DB.Entities;
using Xunit;
using DatabaseFactory = GALREVAN.Identity.DB.DatabaseFactory;

namespace GALREVAN.Tests
{
    public sealed class MigratedUserDatabase : IDisposable
    {
        /// <summary>
        /// The "dbhandler" suffix gives this class a database apart from the one UserDatabaseTests
        /// creates and drops.
        /// </summary>
        public UserDbSettings Settings { get; } = TestDatabase.Settings("dbhandler");

        public MigratedUserDatabase()
        {
            var database = new DatabaseFactory(Settings).GetDbContext().Database;
            // Dropping first clears rows left by an earlier aborted run, which would otherwise
            // trip the duplicate user name checks.
            database.EnsureDeleted();
            database.Migrate();
        }

        public void Dispose()
        {
            new DatabaseFactory(Settings).GetDbContext().Database.EnsureDeleted();
        }
    }

    public class DbHandlerTests : IClassFixture<MigratedUserDatabase>
    {
        private readonly UserDbSettings _settings;
        /// <summary>
        /// New per test instance, so filtering on it sees only the current test's users.
        /// </summary>
        private readonly Guid _appId = Guid.NewGuid();

        public DbHandlerTests(MigratedUserDatabase database)
        {
            _settings = database.Settings;
        }

        // A unit of work of its own, as a host gives each request.
        private DbHandler<T, T, PaginationRequest> Handler<T>() where T : class
        {
            return new DbHandler<T, T, PaginationRequest>(new LegacyUnitOfWork(new DatabaseFactory(_settings)));
        }

        private IdmUser NewUser(string userName)
        {
            return new IdmUser { UserName = userName, Name = userName + " name", ApplicationId = _appId };
        }

        private async Task<IdmUser> Created(string userName)
        {
            // Asserting the response type fails the test at once if the create returned an error;
            // "UserName" is the field checked for duplicates.
            return Assert.IsType<ResponseObject<IdmUser>>(await Handler<IdmUser>().CreateAsync(NewUser(userName), "UserName")).Data;
        }

        private static void AssertError(Code code, string message, Response response)
        {
            Assert.IsType<ResponseError>(response);
            Assert.Equal((code, message), (response.Code, response.Message));
        }

        [Fact]
        public async Task CreateSavesTheUserAndRefusesADuplicateUserName()
        {
            var created = await Created("create");
            Assert.Equal("create", created.UserName);

            AssertError(Code.BadRequest, "Trùng thông tin. Vui lòng kiểm tra lại thông tin: userName",
                await Handler<IdmUser>().CreateAsync(NewUser("create"), "UserName"));
            // The refused duplicate must have left exactly one row behind.
            Assert.Single(await Handler<IdmUser>().GetAllAsync(x => x.UserName == "create", ""));
        }

        [Fact]
        public async Task UpdateSavesTheChangeButNotAnotherRowsValuesOrAMissingRow()
        {
            var user = await Created("update");
            await Created("update-other");

            user.Name = "renamed";
            var updated = await Handler<IdmUser>().UpdateAsync(user.Id, user, "UserName");
            Assert.Equal(user.Id, Assert.IsType<ResponseUpdate>(updated).Id);
            Assert.Equal("renamed", (await Handler<IdmUser>().FindAsync(user.Id, null)).Name);

            // Taking another row's user name must be refused, just like a duplicate on create.
            user.UserName = "update-other";
            Assert.Equal(Code.BadRequest, (await Handler<IdmUser>().UpdateAsync(user.Id, user, "UserName")).Code);
            var missing = NewUser("update-missing");
            AssertError(Code.BadRequest, "Id không tồn tại", await Handler<IdmUser>().UpdateAsync(missing.Id, missing, "UserName"));
            // The predicate overload reports a miss as NotFound, where the id overload above gives
            // BadRequest.
            AssertError(Code.NotFound, "Không tìm được dữ liệu", await Handler<IdmUser>().UpdateAsync(x => x.UserName == "update-missing", missing));
        }

        [Fact]
        public async Task DeleteRemovesTheRowsThatExist()
        {
            var single = await Created("delete");
            var first = await Created("delete-range-1");
            var second = await Created("delete-range-2");

            var deleted = Assert.IsType<ResponseDelete>(await Handler<IdmUser>().DeleteAsync(single.Id));
            Assert.Equal("delete name", deleted.Name);
            Assert.Equal(Code.BadRequest, (await Handler<IdmUser>().DeleteAsync(single.Id)).Code);

            // The random third id matches no row, to check how a partly missing list is handled.
            var ids = new List<Guid> { first.Id, second.Id, Guid.NewGuid() };
            var deletedRange = Assert.IsType<ResponseDeleteMulti>(await Handler<IdmUser>().DeleteRangeAsync(ids, "Id"));
            // All three ids come back in input order, including the one that matched no row.
            Assert.Equal(ids, deletedRange.Data.Select(x => x.Id));
            Assert.Empty(await Handler<IdmUser>().GetAllAsync(x => x.ApplicationId == _appId, ""));
            // Once none of the ids exist, the whole call is refused.
            AssertError(Code.BadRequest, "Danh sách Id không tồn tại", await Handler<IdmUser>().DeleteRangeAsync(ids, "Id"));
        }

        [Fact]
        public async Task FindAnswersTheRowOrItsMiss()
        {
            var user = await Created("find");

            Assert.Equal("find", Assert.IsType<ResponseObject<IdmUser>>(await Handler<IdmUser>().FindAsync(user.Id, null, null)).Data.UserName);
            AssertError(Code.BadRequest, "IdNotFound", await Handler<IdmUser>().FindAsync(Guid.NewGuid(), null, null));
            // This two-argument overload returns the entity itself rather than a Response.
            Assert.Equal(user.Id, (await Handler<IdmUser>().FindAsync(user.Id, _appId)).Id);
            await Assert.ThrowsAsync<NullReferenceException>(() => Handler<IdmUser>().FindAsync(Guid.NewGuid(), _appId));
            Assert.Equal(user.Id, Assert.IsType<ResponseObject<IdmUser>>(await Handler<IdmUser>().FindAsync(x => x.UserName == "find")).Data.Id);
            AssertError(Code.BadRequest, "ObjectNotFound", await Handler<IdmUser>().FindAsync(x => x.UserName == "find-missing"));
        }

        [Fact]
        public async Task PageAndListsAreFilteredAndSorted()
        {
            // Inserted out of order so that only the sort can put them in order.
            foreach (var userName in new[] { "page-c", "page-a", "page-b" })
            {
                await Created(userName);
            }

            // Sorted by UserName, page 1 holds page-a and page-b, so page 2 of size 2 holds only
            // page-c, while TotalCount still counts all three matches.
            var page = Assert.IsType<ResponsePagination<IdmUser>>(await Handler<IdmUser>().GetPageAsync(x => x.ApplicationId == _appId,
                new PaginationRequest { Page = 2, Size = 2, Sort = "UserName" })).Data;
            Assert.Equal((2, 2, 3), (page.Page, page.Size, page.TotalCount));
            Assert.Equal(new[] { "page-c" }, page.Content.Select(x => x.UserName));

            var list = await Handler<IdmUser>().GetAllAsync(x => x.ApplicationId == _appId, "UserName desc");
            Assert.Equal(new[] { "page-c", "page-b", "page-a" }, list.Select(x => x.UserName));
            // The unfiltered calls also return other tests' rows, hence counting by _appId.
            Assert.Equal(3, (await Handler<IdmUser>().GetAllAsync()).Count(x => x.ApplicationId == _appId));
            Assert.Equal(3, Assert.IsType<ResponseList<IdmUser>>(Handler<IdmUser>().GetAll()).Data.Count(x => x.ApplicationId == _appId));
        }

        [Fact]
        public async Task WritesLogTheirActionAndModule()
        {
            var sink = new CaptureSink();
            // Debug as the minimum level lets the failure logged at Debug below reach the sink.
            Log.Logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.Sink(sink).CreateLogger();
            try
            {
                var user = await Created("log");
                await Handler<IdmUser>().CreateAsync(NewUser("log"), "UserName");
                await Handler<IdmUser>().UpdateAsync(user.Id, user, "UserName");
                // A type without a module name logs its failures at Debug.
                await Handler<IdmUserMapRole>().CreateAsync(new IdmUserMapRole { ApplicationId = _appId, UserId = Guid.NewGuid(), RoleId = Guid.NewGuid() });

                // One event per call, in order: the successful create, the refused duplicate, the
                // update, then the refused role mapping whose module is empty.
                Assert.Equal(new[]
                {
                    "Information Tạo mới người dùng",
                    "Error Tạo mới người dùng",
                    "Information Cập nhật người dùng",
                    "Debug Tạo mới "
                }, sink.Events.Select(x => $"{x.Level} {Value(x, "Action")} {Value(x, "Module")}"));
                // No call passes an application or user, and the logged ids are expected to be
                // these constants.
                Assert.Equal(AppConstants.RootAppId, Value(sink.Events[0], "ApplicationId"));
                Assert.Equal(UserConstants.AdministratorId, Value(sink.Events[0], "UserId"));
                Assert.Equal("Trùng thông tin. Vui lòng kiểm tra lại thông tin: userName", Value(sink.Events[1], "Error"));
            }
            finally
            {
                // Flushes and resets the global logger even when an assertion fails, so other code
                // stops writing to this sink.
                Log.CloseAndFlush();
            }
        }

        private static object Value(LogEvent logEvent, string name)
        {
            // Throws if the property is missing or is not a scalar, which fails the calling
            // assertion.
            return ((ScalarValue)logEvent.Properties[name]).Value;
        }

        private class CaptureSink : ILogEventSink
        {
            public List<LogEvent> Events { get; } = new List<LogEvent>();

            public void Emit(LogEvent logEvent)
            {
                Events.Add(logEvent);
            }
        }
    }
}
