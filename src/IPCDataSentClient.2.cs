using System;
using System.ServiceModel;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class IPCDataSentClient : System.ServiceModel.ClientBase<IIPCDataSent>, IIPCDataSent {
    public IPCDataSentClient() {}

    public IPCDataSentClient(string endpointConfigurationName) 
            : base(endpointConfigurationName) {}

    public IPCDataSentClient(string endpointConfigurationName, string remoteAddress) 
            : base(endpointConfigurationName, remoteAddress) {}

    public IPCDataSentClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) 
            : base(endpointConfigurationName, remoteAddress) {}

    public IPCDataSentClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) 
            : base(binding, remoteAddress) {}

    public void DeviceAppeared(string tagID, int channelCount) {
        base.Channel.DeviceAppeared(tagID, channelCount);
    }

    public void DeviceRemoved(string tagID) {
        base.Channel.DeviceRemoved(tagID);
    }

    public bool Send(string tagID, double?[] tagValue, 
                        QuaveTo.OPCQuality quality,
                        System.DateTime arrivalTime) {
        return base.Channel.Send(tagID, tagValue, quality,
                                    arrivalTime);
    }

    public void Ping() {
        Channel.Ping();
    }
}
