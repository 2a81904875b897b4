#pragma warning disable 1591

namespace BraraTor.MMPServiceClient
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ValidationType", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum ValidationType : int
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Length = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Regex = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Range = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MinLength = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MaxLength = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Dependency = 5,
    }
}
#pragma warning restore 1591
