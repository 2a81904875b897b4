/*
 * Stores an asset record with its ID, app, name and timestamps for SQLite, built from the service
 * Asset together with its variants. The image itself is not held here: AssetFile asks AssetManager
 * to resolve it from AppID and AssetName on every read, and is excluded from both the table and
 * JSON serialisation.
 */
using System;
using System.Collections.ObjectModel;
using SQLite.Net.Attributes;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace BraraTor.Data.DO
{
    public class AssetDO
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string AssetName { get; set; } //B&W.jpg
        public int AppID { get; set; }
        public DateTime createdOn { get; set; }
        public DateTime modifiedOn { get; set; }

        [Ignore]
        [JsonIgnore]
        public ImageSource AssetFile 
        {
            get { 
              return  BL.AssetManager.ResolveFile(this.AppID, this.AssetName);
            }
        }

        [Ignore]
        public ObservableCollection<AssetVariantDO> Variants { get; set; }

        public AssetDO()
        {
        }

        public AssetDO(MMPServiceClient.Asset asset)
        {
            this.ID = asset.ID;
            this.AppID = asset.appID;
            this.AssetName = asset.assetName;
            this.createdOn =asset.createdOn;
            this.modifiedOn =asset. modifiedOn;

            // Variants is filled only by this constructor and stays null for objects made with the
            // parameterless one.
            Variants = new ObservableCollection<AssetVariantDO>();
            foreach (MMPServiceClient.Variant v in asset.variants)
            {
                Variants.Add(new AssetVariantDO(v));
            }
        }
    }
}
