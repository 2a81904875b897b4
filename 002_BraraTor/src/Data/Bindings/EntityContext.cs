using Miracle.Expressions;
using BraraTor.Data.DO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraraTor.Data.Bindings
{

    /// <summary>
    /// This takes care of data expressions referencing entity and child data.
    /// 
    /// Examples expressions:
    ///  
    ///     ${Binding entity[true].ID } -- Gets the ID of the current entity being edited
    ///     ${Binding entity[true].color } -- Gets the value for Color field defined for the entity.
    ///     
    /// </summary>
    public class EntityContext : MiracleBindingContext
    {


        /// <summary>
        /// Entity definition
        /// </summary>
        public AppEntityDO EntityDO { get; set; }

        /// <summary>
        /// Entity data
        /// </summary>
        public AppEntityDataDO EntityDataDO { get; set; }


        private DictionaryContext<object> entityData;

        public EntityContext()
        {
        }


        public EntityContext(AppEntityDO entityDO, AppEntityDataDO dataDO)
        {

            EntityDO = entityDO;
            EntityDataDO = dataDO;
            if (dataDO != null)
            {
                // With a null dataDO, entityData stays null.
                entityData = new DictionaryContext<object>(dataDO.Data);
            }

        }

        /// <summary>
        /// Returns the available keys.
        /// </summary>
        /// <returns>string enumeration of keys</returns>
        protected override IEnumerable<string> GetKeys()
        {
            if (entityData == null)
            {
                return Enumerable.Empty<string>();
            }
            return entityData.Keys;
        }

        /// <summary>
        /// Resolves the key/indexer; resolved is set to false if it is not found.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="resolved"></param>
        /// <returns></returns>
        protected override object ResolveIndexer(string key, out bool resolved, object setValue = null, bool doSet = false)
        {

            /*
             * The idea of this ResolveIndexer? can return
             * null but resolved as true
             * and the calling expression will not evaluate this context as false
             * 
             */

            if (entityData == null)
            {
                resolved = false;
                return null;
            }

            if (setValue != null || doSet)
            {
                // After a set, the ContainsKey branch below returns the stored value.
                resolved = true;
                entityData[key] = setValue;
            }


            if (entityData.ContainsKey(key))
            {
                resolved = true;
                return entityData[key];
            }

            if (key.IndexOf("[") > key.IndexOf("]["))
            {
                object result = ExpressionEngine.Eval(this, $"[{key}]", true);
                resolved = true;
                return result;
            }



            // A field that is the primary key is answered with the record's "guid" value, not its
            // stored ID. This only happens when "guid" is present.
            foreach (AppEntityFieldDO field in EntityDO.Fields)
            {
                if (field.GetFieldNameWithoutBrackets() == key && field.IsPrimaryKey)
                {
                    if (entityData.ContainsKey("guid"))
                    {
                        resolved = true;
                        return entityData["guid"];
                    }
                }
            }
            // Only child entities, those with ParentEntityID > 0, map their foreign key field to
            // the parent's guid.
            if (EntityDO.ParentEntityID > 0 && key == EntityDO.EntityForeignKeyField)
            {
                if (EntityDO.EntityForeignKeyGuidField != null && entityData.ContainsKey(EntityDO.EntityForeignKeyGuidField))
                {
                    resolved = true;
                    return entityData[EntityDO.EntityForeignKeyGuidField];
                }
                // Replace swaps every "ID" in the name. For example, "ParentID" becomes
                // "Parentguid".
                if (entityData.Keys.Contains(EntityDO.EntityForeignKeyField.Replace("ID", "guid")))
                {
                    // WORKAROUND: Some Portal versions don't have Entity.ForeignKeyGuidField so using ForeignKey('ID') to 
                    // find the ForeignKey('guid') value.
                    resolved = true;
                    return entityData[EntityDO.EntityForeignKeyField.Replace("ID", "guid")];

                }
            }


            resolved = false;
            return null;
        }


        public override string ToString()
        {
            // Prints as "EntityName[RecordID]", with "N/A" standing in for either missing part.
            return (EntityDO != null ? EntityDO.Name : "N/A") + "[" + (EntityDataDO != null ? EntityDataDO.ID : "N/A") + "]";


        }
    }
}
