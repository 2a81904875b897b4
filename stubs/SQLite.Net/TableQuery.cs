// Stands in for SQLite.Net-PCL's TableQuery<T>: it hands on to sqlite-net-pcl's TableQuery<T>, which turns the
// expressions into SQL.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SQLite.Net
{
    /// <summary>
    /// Only these query operations are given here; SQLite.Net-PCL's TableQuery&lt;T&gt; also has
    /// Skip, Take and ThenBy.
    /// </summary>
    public class TableQuery<T> : IEnumerable<T>
    {
        private readonly global::SQLite.TableQuery<T> query;

        internal TableQuery(global::SQLite.TableQuery<T> query)
        {
            this.query = query;
        }

        public TableQuery<T> Where(Expression<Func<T, bool>> predExpr)
        {
            return new TableQuery<T>(query.Where(predExpr));
        }

        public TableQuery<T> OrderBy<U>(Expression<Func<T, U>> orderExpr)
        {
            return new TableQuery<T>(query.OrderBy(orderExpr));
        }

        public TableQuery<T> OrderByDescending<U>(Expression<Func<T, U>> orderExpr)
        {
            return new TableQuery<T>(query.OrderByDescending(orderExpr));
        }

        public int Count()
        {
            return query.Count();
        }

        public T First()
        {
            return query.First();
        }

        public T FirstOrDefault()
        {
            return query.FirstOrDefault();
        }

        public T FirstOrDefault(Expression<Func<T, bool>> predExpr)
        {
            return query.FirstOrDefault(predExpr);
        }

        public List<T> ToList()
        {
            return query.ToList();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
