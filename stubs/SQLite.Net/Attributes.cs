// Stands in for SQLite.Net-PCL's SQLite.Net.Attributes. Table, Ignore, Indexed and Unique derive from sqlite-net's
// attributes, which sqlite-net finds through their base type; it matches PrimaryKey by its exact type only, so
// SQLiteConnection marks the [PrimaryKey] columns of its mappings itself.
using System;

namespace SQLite.Net.Attributes
{
    public class TableAttribute : global::SQLite.TableAttribute
    {
        public TableAttribute(string name) : base(name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    public class IgnoreAttribute : global::SQLite.IgnoreAttribute
    {
    }

    public class IndexedAttribute : global::SQLite.IndexedAttribute
    {
    }

    public class UniqueAttribute : global::SQLite.UniqueAttribute
    {
    }
}
