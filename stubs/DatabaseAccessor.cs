// Stand-in for RCWebViewDBLibrary's database access over SQL Server, which cannot be had here:
// an in-memory database whose tables are lists that the caller fills, queried through LINQ to Objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RCWebViewDBLibrary.Database_Accessors
{
    public interface IDatabaseAccessor
    {
        IQueryable<T> GetTable<T>() where T : class;
    }

    public class InMemoryDatabaseAccessor : IDatabaseAccessor
    {
        private readonly Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

        public void Insert<T>(params T[] rows) where T : class
        {
            Table<T>().AddRange(rows);
        }

        public IQueryable<T> GetTable<T>() where T : class
        {
            // Runs as LINQ to Objects: .NET string comparison, no SQL collation.
            return Table<T>().AsQueryable();
        }

        private List<T> Table<T>()
        {
            IList table;
            if (!tables.TryGetValue(typeof(T), out table))
            {
                tables[typeof(T)] = table = new List<T>();
            }
            return (List<T>)table;
        }
    }
}
