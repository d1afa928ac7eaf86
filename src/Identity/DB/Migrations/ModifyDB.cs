using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace GALREVAN.Identity.DB.Migrations
{
    [DbContext(typeof(UsersManagementDataContext))]
    [Migration("20200702180013_ModifyDB")]
    public partial class ModifyDB : Migration
    {
    }
}
