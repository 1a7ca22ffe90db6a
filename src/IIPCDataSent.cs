using System.Xml.Serialization;
using System;
using System.ServiceModel;
using System.Xml.Schema;


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://QuaveTo", ConfigurationName="IIPCDataSent")]
public interface IIPCDataSent {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://QuaveTo/IIPCDataSent/DeviceAppeared", ReplyAction="http://QuaveTo/IIPCDataSent/DeviceAppearedResponse")]
    void DeviceAppeared(string tagID, int channelCount);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://QuaveTo/IIPCDataSent/DeviceRemoved", ReplyAction="http://QuaveTo/IIPCDataSent/DeviceRemovedResponse")]
    void DeviceRemoved(string tagID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://QuaveTo/IIPCDataSent/Send", ReplyAction="http://QuaveTo/IIPCDataSent/SendResponse")]
    bool Send(string tagID, System.Nullable<double>[] tagValue, QuaveTo.OPCQuality quality, System.DateTime arrivalTime);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://QuaveTo/IIPCDataSent/Ping", ReplyAction="http://QuaveTo/IIPCDataSent/PingResponse")]
    void Ping();
}
