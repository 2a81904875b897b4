/*
 * One validation rule attached to a page control, with the service enum type stored as an int next
 * to the rule's value text and error message.
 */
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
	public class ValidationDO
	{
        public ValidationDO()
        {
        }

        public ValidationDO(ControlValidation validation)
        {
            this.ID = validation.ID;
            this.Type = (int)validation.type;
            // The service's pageControlID becomes ControlID, which links the rule to its control.
            this.ControlID = validation.pageControlID;
            this.Value = validation.value;
            this.ErrorMessage = validation.errorMessage;
        }
        
        [PrimaryKey]
        public int ID { get; set; }
        
        public int Type { get; set; }
        
        public int ControlID { get; set; }
        
        public string Value { get; set; }
        
        public string ErrorMessage { get; set; }
	}
}
