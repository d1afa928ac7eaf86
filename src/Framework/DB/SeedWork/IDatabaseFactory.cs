/*
 * Supplies a DbContext, which LegacyUnitOfWork takes once and keeps.
 */
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Framework.DB.SeedWork
{
    public interface IDatabaseFactory
    {
        DbContext GetDbContext();
    }
}
