using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmSoltrBD;
using KNmSoltrWCF;
using Xunit;
namespace KNmSoltr.Tests
{
    // Cada prueba abre el servidor de reemplazo en un puerto libre, y entra por KNmSoltr como el programa Delphi
    public class KNmSoltrTests : IDisposable
    {
        int Puerto;
        ServiceHost Host;
        KNmSoltrBD.KNmSoltr objKNmSoltr = new KNmSoltrBD.KNmSoltr();
        int g_Login;
        object g_DataOut;
        string g_TxtError;
        object OwnerData = null;

        public KNmSoltrTests()
        {
            TcpListener Tmp = new TcpListener(IPAddress.Loopback, 0);
            Tmp.Start();
            Puerto = ((IPEndPoint)Tmp.LocalEndpoint).Port;
            Tmp.Stop();
            Host = Servidor.Abrir(Puerto);
            objKNmSoltr.Set_Appserver("net.tcp://localhost:" + Puerto, "KNmSoltrWCF");
            g_Login = objKNmSoltr.ProgramLogin(new object[] { "ana", "clave" }, out g_DataOut, out g_TxtError);
        }
        public void Dispose()
        {
            objKNmSoltr.Dispose();
            Host.Close();
        }
        [Fact]
        public void ProgramLogin_EntraOLoRechazaConCodigoYTexto()
        {
            Assert.Equal(0, g_Login);
            Assert.Equal(new object[] { "ana" }, g_DataOut);
            objKNmSoltr.Set_Appserver("net.tcp://localhost:" + Puerto, "KNmSoltrWCF");
            Assert.Equal(1, objKNmSoltr.ProgramLogin(new object[] { "ana", "" }, out g_DataOut, out g_TxtError));
            Assert.Equal("Usuario o clave vacios", g_TxtError);
        }
    }
}
