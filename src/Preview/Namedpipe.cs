using System;
using System.Collections;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;

namespace Preview
{
    // 设置Server Side 作用域信息
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)] // 开启多实例模式
    internal class Namedpipe : IRemoteObject
    {
        static Boolean btest = true;
        /// <summary>
        /// Static because PerCall mode creates a new instance for every message; only static state
        /// outlives one call.
        /// </summary>
        static System.Collections.ArrayList JobInfoArgs = new System.Collections.ArrayList();

        public void ShowMessage(string[] arg)
        {
            JobInfoArgs.Add(arg);
        }
        static ServiceHost host = null;
        static void CreateNetNamedPipeServer(string arg)
        {
            // 准备绑定信息
            NetNamedPipeBinding WCFbinding = new NetNamedPipeBinding();

            // 准备终结点地址
            Uri remoteAddress = new Uri("net.pipe://localhost/" + arg);

            // 准备主机
            host = new ServiceHost(typeof(Namedpipe));

            // 添加终结点.
            host.AddServiceEndpoint(typeof(IRemoteObject), WCFbinding, remoteAddress);

            // 开启服务主机
            host.Open();

        }
        static void CreateNetNamedPipeClient(string[] arg)
        {
            ChannelFactory<IRemoteObject> channelFactory = null;
            try
            {
                // 准备远程端的绑定信息
                NetNamedPipeBinding WCFbinding = new NetNamedPipeBinding();

                // 准备远程端的地址信息
                EndpointAddress remoteAddress = new EndpointAddress("net.pipe://localhost/" + arg[6]);

                // 通过通道实现远程调用.
                channelFactory = new ChannelFactory<IRemoteObject>(WCFbinding, remoteAddress);
                IRemoteObject remoteObject = channelFactory.CreateChannel();
                remoteObject.ShowMessage(arg);
                channelFactory.Close();
                btest = true;
            }
            catch (Exception)
            {
                // Abort rather than Close, because a factory whose call failed may already be
                // faulted.
                if (channelFactory != null) channelFactory.Abort();
                btest = false;
            }
        }
        public void CreateHost(string arg)
        {
            CreateNetNamedPipeServer(arg);
        }

        public void CreateClient(string[] arg)
        {
            CreateNetNamedPipeClient(arg);
        }
        public void CloseHost()
        {
            if (host != null)
                host.Close();
        }
        public Boolean test
        {
            set { btest = value; }
            get { return btest; }

        }
        public ArrayList args
        {
            // Adds the whole assigned ArrayList as a single element instead of replacing the list.
            set { JobInfoArgs.Add(value); }
            get { return JobInfoArgs; }
        }
        public void DeleteTopElement()
        {
            // The guard makes removal from an empty list do nothing.
            if (JobInfoArgs.Count > 0)
                JobInfoArgs.RemoveAt(0);

        }
    }

}
