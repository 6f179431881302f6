using System.ServiceModel;
namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }
        public ServiceWrapper(string pStDireccion, string pStServicio)
        {
            // There is no transport security, so the server endpoint must also use
            // SecurityMode.None or the channel will not match.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            Channel = new ChannelFactory<T>(binding, new EndpointAddress(pStDireccion + "/" + pStServicio)).CreateChannel();
        }
    }
}
