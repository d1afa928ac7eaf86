/*
 * An abstract base whose subclasses turn a settings string into a DbContext.
 */
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Framework.DB.SeedWork
{
    public abstract class DefaultDatabaseFactory
    {
        public abstract DbContext GetDbContext(string dbSettings);
    }
}
