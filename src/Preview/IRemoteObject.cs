using System.ServiceModel;

namespace Preview
{
    /// <summary>
    /// The named pipe contract that Namedpipe hosts and calls.
    /// </summary>
    [ServiceContract]
    interface IRemoteObject
    {
        [OperationContract]
        void ShowMessage(string[] arg);
    }
}
