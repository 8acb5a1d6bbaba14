/*
 * Adds WhereIf, which applies a filter only when a condition holds, so callers can chain optional
 * filters without if blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace AppsettingsHelper
{
    /// <summary>
    /// 扩展方法WhereIf
    /// </summary>
    public static class WhereIfExtension
    {
        /// <summary>
        /// 条件where
        /// 仅condition为true时时，执行where扩展方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="condition"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static IQueryable<T> WhereIf<T>(
            this IQueryable<T> source,
            bool condition,
            Expression<Func<T, bool>> predicate)
        {
            if (condition)
            {
                // The predicate stays an expression, so a query provider can translate it, for
                // example to SQL; when condition is false, the query is returned unchanged.
                source = source.Where(predicate);
            }

            return source;
        }


        /// <summary>
        /// 扩展方法，仅if时用
        /// </summary>
        public static IEnumerable<T> WhereIf<T>(
            this IEnumerable<T> source,
            bool condition,
            Func<T, bool> predicate)
        {
            if (condition)
            {
                // This overload filters in memory with a delegate and, like Where, runs only when
                // the result is enumerated.
                return source.Where(predicate);
            }

            return source;
        }
    }
}
