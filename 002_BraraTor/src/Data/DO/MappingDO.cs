/*
 * Stores one mapping row in SQLite, linking a mapping ID to an entity, field, page and
 * page-control ID copied from the service model.
 */
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public class MappingDO
    {
        [PrimaryKey]
        public int mappingID { get; set; }

        /// <summary>
        /// These are public properties, so the mapping columns include them.
        /// </summary>
        public int entityIDField { get; set; }
        public int fieldIdField { get; set; }
        public int pageIDField { get; set; }
        public int page_ControlIDField { get; set; }

        public MappingDO()
        {
        }

        /// <summary>
        /// mappingID is the primary key, so each mapping ID identifies one stored row.
        /// </summary>
        public MappingDO(BraraTor.MMPServiceClient.Mapping mapping) : this()
        {
            mappingID = mapping.mappingID;
            entityIDField = mapping.entityID;
            fieldIdField = mapping.fieldId;
            pageIDField = mapping.pageID;
            page_ControlIDField = mapping.page_ControlID;
        }
    }
}
