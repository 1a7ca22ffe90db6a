namespace QuaveTo {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name = "OPCQuality", Namespace = "http://schemas.datacontract.org/2004/07/QuaveTo")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum OPCQuality : short {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BAD = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UNCERTAIN = 64,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GOOD = 192,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CONFIG_ERROR = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NOT_CONNECTED = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DEVICE_FAILURE = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SENSOR_FAILURE = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LAST_KNOWN = 20,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        COMM_FAILURE = 24,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OUT_OF_SERVICE = 28,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LAST_USABLE = 68,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SENSOR_CAL = 80,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EGU_EXCEEDED = 84,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SUB_NORMAL = 88,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LOCAL_OVERRIDE = 0xD8,
    }
}
