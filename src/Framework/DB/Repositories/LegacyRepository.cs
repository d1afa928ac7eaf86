/*
 * Wraps one context's DbSet<T> with query and change helpers. The async queries run when awaited.
 * Add, Update, Delete and DeleteRange only mark entities in the context's change tracker, so
 * nothing reaches the database until LegacyUnitOfWork.SaveAsync saves that context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.DB.Repositories
{
    public class LegacyRepository<T> where T : class
    {
        private readonly DbSet<T> _dbSet;

        public LegacyRepository(DbContext dbContext)
        {
            _dbSet = dbContext.Set<T>();
        }

        public IQueryable<T> GetAll()
        {
            // Returns the set itself, so callers can compose further before anything runs.
            return _dbSet;
        }

        // A query, not Find, so the row is not tracked and the caller's own instance can be
        // attached afterwards.
        public Task<bool> AnyAsync(Guid id)
        {
            // Reads the Id column by name through EF.Property, so any T with a Guid Id works
            // without a shared interface.
            return _dbSet.AnyAsync(x => EF.Property<Guid>(x, "Id") == id);
        }

        public Task<bool> AnyAsync(Expression<Func<T, bool>> predicate)
        {
            return _dbSet.AnyAsync(predicate);
        }

        public void Add(T entity)
        {
            _dbSet.Add(entity);
        }

        public void Update(T entity)
        {
            // Marks the given instance as modified, so every mapped column is written at save.
            _dbSet.Update(entity);
        }

        public void Delete(T entity)
        {
            _dbSet.Remove(entity);
        }

        public void DeleteRange(IEnumerable<T> entities)
        {
            _dbSet.RemoveRange(entities);
        }

        public async Task<T> FindAsync(Guid id)
        {
            // Looks among tracked entities first, then queries the database, and returns null when
            // no row has that key.
            return await _dbSet.FindAsync(id);
        }

        public Task<T> FindAsync(Expression<Func<T, bool>> predicate)
        {
            return _dbSet.FirstOrDefaultAsync(predicate);
        }

        /// <summary>
        /// Page numbers count from 1; TotalCount counts every row that matches the predicate.
        /// </summary>
        public async Task<Pagination<T>> GetPageAsync(Expression<Func<T, bool>> predicate, PaginationRequest query)
        {
            // data runs twice, once for the count and once for the slice. With Page 3 and Size 10,
            // Skip(20) then Take(10) returns rows 21 to 30.
            var data = Sort(_dbSet.Where(predicate), query.Sort);
            return new Pagination<T>
            {
                Page = query.Page,
                Size = query.Size,
                TotalCount = await data.CountAsync(),
                Content = await data.Skip((query.Page - 1) * query.Size).Take(query.Size).ToListAsync()
            };
        }

        public Task<List<T>> GetListAsync(Expression<Func<T, bool>> predicate, string sort)
        {
            return Sort(_dbSet.Where(predicate), sort).ToListAsync();
        }

        // A Dynamic LINQ ordering such as "UserName desc"; an empty one keeps the order.
        private static IQueryable<T> Sort(IQueryable<T> data, string sort)
        {
            return string.IsNullOrEmpty(sort) ? data : data.OrderBy(sort);
        }
    }
}
