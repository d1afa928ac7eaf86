/*
 * Reflection and expression-tree helpers: a property lookup by name, one-property filters built as
 * LINQ expressions for EF queries, camel-casing of names, and a property-by-property copier. The
 * AutoMap overloads build on each other. The Pagination overload maps Content through the List
 * overload, which maps each item through the single-object overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GALREVAN.Framework.Common.Extensions
{
    public static class CommonExtensions
    {
        public static object GetPropValue(this object obj, string name)
        {
            // A name with no public instance property makes GetProperty return null, and the call
            // then throws NullReferenceException.
            return obj.GetType().GetProperty(name).GetValue(obj);
        }

        /// <summary>
        /// Filters on one property; the value reaches the SQL as a parameter.
        /// </summary>
        public static IQueryable<T> Where<T>(this IQueryable<T> source, string propName, object value,
            ExpressionOption option = ExpressionOption.Equal)
        {
            var parameter = Expression.Parameter(typeof(T), "x");
            var property = Expression.Property(parameter, propName);
            // Wrapping value in a lambda makes closure.Body a field access on the closure rather
            // than a constant, and that field access is what EF turns into a parameter.
            Expression<Func<object>> closure = () => value;
            // Converts the boxed value to the property's type so Equal sees matching operand
            // types, e.g. an object holding a Guid becomes a Guid.
            var constant = Expression.Convert(closure.Body, property.Type);
            var body = option == ExpressionOption.NotEqual
                ? Expression.NotEqual(property, constant)
                : Expression.Equal(property, constant);
            return source.Where(Expression.Lambda<Func<T, bool>>(body, parameter));
        }

        public static IQueryable<T> WhereContains<T>(this IQueryable<T> source, string propName, IList<Guid> values)
        {
            var parameter = Expression.Parameter(typeof(T), "x");
            var property = Expression.Property(parameter, propName);
            Expression<Func<IEnumerable<Guid>>> closure = () => values;
            // Builds values.Contains(x.Prop) with Enumerable.Contains<Guid>, so the property must
            // be of type Guid.
            var body = Expression.Call(typeof(Enumerable), nameof(Enumerable.Contains), new[] { typeof(Guid) },
                closure.Body, property);
            return source.Where(Expression.Lambda<Func<T, bool>>(body, parameter));
        }

        /// <summary>
        /// Property names as a JSON client sees them: "UserName" becomes "userName".
        /// </summary>
        public static List<string> GetPropName(this List<string> propNames)
        {
            // Only the first character changes, so a one-letter name "X" becomes "x".
            return propNames.Select(x => char.ToLowerInvariant(x[0]) + x.Substring(1)).ToList();
        }

        /// <summary>
        /// Copies each public property that both types have under one name with an assignable type.
        /// </summary>
        public static TDestination AutoMap<TSource, TDestination>(this TSource source) where TDestination : class
        {
            // TDestination needs a public parameterless constructor, or CreateInstance throws.
            var destination = (TDestination)Activator.CreateInstance(typeof(TDestination));
            foreach (var sourceProperty in typeof(TSource).GetProperties())
            {
                var destinationProperty = typeof(TDestination).GetProperty(sourceProperty.Name);
                // IsAssignableFrom is strict: an int source never fills a long destination.
                // Reference values are shared, not cloned.
                if (destinationProperty != null && destinationProperty.CanWrite && sourceProperty.CanRead
                    && destinationProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    destinationProperty.SetValue(destination, sourceProperty.GetValue(source));
                }
            }
            return destination;
        }

        public static List<TDestination> AutoMap<TSource, TDestination>(this List<TSource> source) where TDestination : class
        {
            return source.Select(x => x.AutoMap<TSource, TDestination>()).ToList();
        }

        public static Pagination<TDestination> AutoMap<TSource, TDestination>(this Pagination<TSource> source) where TDestination : class
        {
            return new Pagination<TDestination>
            {
                Page = source.Page,
                Size = source.Size,
                TotalCount = source.TotalCount,
                Content = source.Content.AutoMap<TSource, TDestination>()
            };
        }
    }
}
