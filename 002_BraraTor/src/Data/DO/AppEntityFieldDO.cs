/*
 * Stores one field of a service entity together with the ID of the entity that owns it. The
 * field's declared type name chooses how its text default value is turned into a typed value. A
 * helper strips square brackets that wrap the name.
 */
using System;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
	public class AppEntityFieldDO
	{
        public AppEntityFieldDO()
        {
        }

        /// <summary>
        /// The field's own fieldID becomes the primary key, while entityID comes from the caller
        /// rather than from the field.
        /// </summary>
        public AppEntityFieldDO(EntityField field, int entityID)
        {
            this.ID = field.fieldID;
            this.FieldName = field.fieldName;
            this.FieldType = field.fieldType;
            this.IsPrimaryKey = field.isPrimaryKey;
            this.EntityID = entityID;
            this.DefaultValue = field.defaultValue;
            this.ForeignKeyEntity = field.foreignKeyEntity;
            this.ForeignKeyField = field.foreignKeyField;
        }

        [PrimaryKey]
        public int ID { get; set; }

        public int EntityID { get; set; }

        public string FieldName { get; set; }

        public string FieldType { get; set; }

        public string ForeignKeyEntity { get; set; }

        public string ForeignKeyField { get; set; }

        public bool IsPrimaryKey { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// A bracket is removed from each end only when both are present, so "[Name]" gives "Name"
        /// while "[Name" and "Name" come back unchanged.
        /// </summary>
        public string GetFieldNameWithoutBrackets()
        {
            var name = this.FieldName;
            if (this.FieldName.StartsWith("[") && this.FieldName.EndsWith("]"))
            {
                name = name.Substring(1, name.Length - 2);
            }
            return name;
        }

        /// <summary>
        /// The type name is matched case-insensitively through ToLower, so "IntegerItem" and
        /// "integeritem" pick the same branch. Variant, byte-array, XML and JSON types, and any
        /// unrecognised type name, fall through to return the raw DefaultValue. In the parsing
        /// branches a failed TryParse leaves the out value at its type default. For example, "abc"
        /// gives 0 for integeritem, and "yes" gives false for booleanitem.
        /// </summary>
        public object GetCastedDefaultValue()
        {
            switch (FieldType.ToLower())
            {
                case "variantitem":
                case "bytedataitem[]":
                case "xmlitem":
                case "jsonitem":
                    break;
                case "uintegeritem":
                case "integeritem":
                    int i = 0;
                    int.TryParse(DefaultValue.ToString(), out i);
                    return i;
                case "stringitem":
                    return DefaultValue.ToString();
                // A date that can't be parsed comes back as DateTime.MinValue.
                case "datetimeitem":
                    DateTime d;
                    DateTime.TryParse(DefaultValue.ToString(), out d);
                    return d;
                case "timespanitem":
                    TimeSpan ts;
                    TimeSpan.TryParse(DefaultValue.ToString(), out ts);
                    return ts;
                case "decimalitem":
                    decimal de;
                    decimal.TryParse(DefaultValue.ToString(), out de);
                    return de;
                case "booleanitem":
                    bool b = false;
                    bool.TryParse(DefaultValue.ToString(), out b);
                    return b;
            }
            return DefaultValue;
        }
    }
}
