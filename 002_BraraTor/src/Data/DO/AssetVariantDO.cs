/*
 * Local record of an asset variant, keyed by ID for SQLite and filled by copying the fields of a
 * service Variant.
 */
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;
using System;
namespace BraraTor.Data.DO
{
    public class AssetVariantDO
    {
        public String VariantName { get; set; }
        public int AssetID { get; set; }
        [PrimaryKey]
        public int ID { get; set; }
        public DateTime createdOn { get; set; }
        public DateTime modifiedOn { get; set; }

        public AssetVariantDO()
        {
        }

        /// <summary>
        /// Copies the service object field by field.
        /// </summary>
        public AssetVariantDO(Variant variant)
        {
            this.AssetID = variant.assetID;
            this.ID = variant.ID;
            this.VariantName = variant.variantName;
            this.createdOn = variant.createdOn;
            this.modifiedOn = variant.modifiedOn;
        }
    }
}
