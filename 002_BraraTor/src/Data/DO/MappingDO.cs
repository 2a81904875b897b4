using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Stored link between an entity field and a page control; the key is the service's mappingID.
    /// </summary>
    public class MappingDO
    {
        [PrimaryKey]
        public int mappingID { get; set; }

        /// <summary>
        /// These are public fields, not properties, so the mapping columns may not include them.
        /// </summary>
        public int entityIDField;
        public int fieldIdField;
        public int pageIDField;
        public int page_ControlIDField;

        public MappingDO()
        {
        }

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
