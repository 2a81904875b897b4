using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// A connector a page submits through. The service sends no key of its own, so the row is
    /// keyed by page and connector.
    /// </summary>
    public class PageConnectorDO
    {
        [PrimaryKey]
        public string ID { get; set; }
        public int PageConnectorID { get; set; }
        public int PageID { get; set; }

        public PageConnectorDO()
        {
        }

        public PageConnectorDO(MMPServiceClient.PageConnector connector)
        {
            PageConnectorID = connector.connectorID;
            PageID = connector.pageID;
            ID = PageID + "-" + PageConnectorID;
        }
    }
}
