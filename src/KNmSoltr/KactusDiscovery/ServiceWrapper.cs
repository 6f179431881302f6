using System.ServiceModel;
namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }
        public ServiceWrapper(string valueA, string valueB)
        {
            // valueA: direccion del servidor de aplicaciones, valueB: nombre del servicio en el
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            Channel = new ChannelFactory<T>(binding, new EndpointAddress(valueA + "/" + valueB)).CreateChannel();
        }
    }
}
