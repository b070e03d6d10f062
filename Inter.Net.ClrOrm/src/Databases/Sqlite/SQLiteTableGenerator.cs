using System;
using System.Linq;
using System.Reflection;

namespace Inter.Net.ClrOrm.Sqlite
{
    public class SQLiteTableGenerator
    {
        /// <summary>
        /// The create table query for the rows that the generated repository of the model writes:
        /// table {Model}s with a column for each public instance property, Id the primary key.
        /// </summary>
        public string GetCreateTableQuery(Type model)
        {
            // Example: a class Note with string Id and int Count gives "create table Notes (Id
            // text primary key, Count integer);".
            var columns = model.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => p.Name + " " + GetColumnType(p.PropertyType) + (p.Name == "Id" ? " primary key" : ""));
            return string.Format("create table {0}s ({1});", model.Name, string.Join(", ", columns));
        }

        private static string GetColumnType(Type type)
        {
            // Nullable types map like their underlying type, so int? becomes integer.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
                return "boolean";
            if (type == typeof(DateTime))
                return "datetime";
            if (type == typeof(byte[]))
                return "blob";
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return "real";
            // float and double are primitive too, and bool is primitive, so they must be tested
            // before this line. char and enums end up as integer.
            if (type.IsPrimitive || type.IsEnum)
                return "integer";
            // string, Guid and every other type become text.
            return "text";
        }
    }
}
