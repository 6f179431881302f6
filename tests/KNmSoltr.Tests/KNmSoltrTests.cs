/*
 * Runs KNmSoltr against the in-process Servidor over net.tcp and checks how results, server faults
 * and DBNull inputs reach the client. xUnit builds a new instance for each test, so the
 * constructor gives each test its own host on a fresh port and a session that is already logged
 * in. Dispose tears both down. Servidor keeps its provider rows in a static dictionary that
 * outlives host restarts and is shared by every test in the process, so each test writes to its
 * own provider name. Several tests close and reopen Host on the same port so that KNmSoltr loses
 * its session.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmSoltrWCF;
using Xunit;
namespace KNmSoltr.Tests
{
    // Cada prueba abre el servidor de reemplazo en un puerto libre, y entra por KNmSoltr como el programa Delphi
    public class KNmSoltrTests : IDisposable
    {
        /// <summary>
        /// Tests that restart Host reuse this port, so the address already given to KNmSoltr still
        /// reaches the server.
        /// </summary>
        int Puerto;
        ServiceHost Host;
        KNmSoltrBD.KNmSoltr objKNmSoltr = new KNmSoltrBD.KNmSoltr();
        /// <summary>
        /// Holds the result of the constructor's login; only
        /// ProgramLogin_EntraOLoRechazaConCodigoYTexto reads it.
        /// </summary>
        int g_Login;
        object g_DataOut;
        string g_TxtError;
        /// <summary>
        /// Passed by reference to the AS_* calls; no Servidor method reads or sets it.
        /// </summary>
        object OwnerData = null;

        public KNmSoltrTests()
        {
            // Binding to port 0 lets the system choose a free port, which is read and then
            // released so Servidor.Abrir can bind it.
            TcpListener Tmp = new TcpListener(IPAddress.Loopback, 0);
            Tmp.Start();
            Puerto = ((IPEndPoint)Tmp.LocalEndpoint).Port;
            Tmp.Stop();
            Host = Servidor.Abrir(Puerto);
            objKNmSoltr.Set_Appserver("net.tcp://localhost:" + Puerto, "KNmSoltrWCF");
            // The session starts logged in, so every later call in a test gets past Servidor's
            // Validar check.
            g_Login = objKNmSoltr.ProgramLogin(new object[] { "ana", "clave" }, out g_DataOut, out g_TxtError);
        }
        public void Dispose()
        {
            // Dispose_CierraElCanal has already disposed the client, so KNmSoltr.Dispose has to
            // tolerate a second call.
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
            // The restart drops the client's session, and the test expects the next login to
            // report a non-zero code rather than throw.
            Host.Close();
            Host = Servidor.Abrir(Puerto);
            Assert.NotEqual(0, objKNmSoltr.ProgramLogin(new object[] { "ana", "clave" }, out g_DataOut, out g_TxtError));
        }
        [Fact]
        public void SinLogin_FallaDelServidorLlegaComoCOMException()
        {
            // This call passes in the logged-in session. After Set_Appserver the same call reaches
            // a new PerSession Servidor whose g_Sesion is false, and its FaultException text must
            // arrive as the COMException message.
            objKNmSoltr.ActualizarSalidas("NM001");
            objKNmSoltr.Set_Appserver("net.tcp://localhost:" + Puerto, "KNmSoltrWCF");
            COMException ex = Assert.Throws<COMException>(() => objKNmSoltr.ActualizarSalidas("NM001"));
            Assert.Equal("Sesion no iniciada", ex.Message);
        }
        [Fact]
        public void AS_ApplyUpdates_SinErroresDBNullSinoFilasYErrorCount()
        {
            int ErrorCount;
            // Both rows are new, so Servidor returns null, which the client must give as
            // DBNull.Value. The second call repeats "b", which comes back as the error text with
            // ErrorCount 1, while "c" is stored.
            Assert.Equal(DBNull.Value, objKNmSoltr.AS_ApplyUpdates("Apply", "a\nb", -1, out ErrorCount, ref OwnerData));
            Assert.Equal(0, ErrorCount);
            Assert.Equal("b", objKNmSoltr.AS_ApplyUpdates("Apply", "b\nc", -1, out ErrorCount, ref OwnerData));
            Assert.Equal(1, ErrorCount);
        }
        [Fact]
        public void AS_GetRecords_FiltraYCuentaConCommandTextNullYParamsDBNull()
        {
            int RecsOut;
            object Params = DBNull.Value;
            // RecsOut only receives ErrorCount here.
            objKNmSoltr.AS_ApplyUpdates("Records", "uno\ndos\ntres", -1, out RecsOut, ref OwnerData);
            // Count -1 takes every match: "o" is in "uno" and "dos" but not in "tres".
            // String.Contains throws on null, so the next call needs its null CommandText to reach
            // Servidor as text that "uno" and "dos" contain, and Take(2) then keeps those two.
            // Params sent as DBNull is expected back as "".
            Assert.Equal("uno\ndos", objKNmSoltr.AS_GetRecords("Records", -1, out RecsOut, 0, "o", ref Params, ref OwnerData));
            Assert.Equal(2, RecsOut);
            Assert.Equal("uno\ndos", objKNmSoltr.AS_GetRecords("Records", 2, out RecsOut, 0, null, ref Params, ref OwnerData));
            Assert.Equal(2, RecsOut);
            Assert.Equal("", Params);
        }
        [Fact]
        public void AS_Execute_DevuelveParamsPorReferencia()
        {
            int RecsOut;
            object Params = null;
            objKNmSoltr.AS_ApplyUpdates("Execute", "x1\nx2\ny1", -1, out RecsOut, ref OwnerData);
            // RemoveAll drops "x1" and "x2", and its count of 2 comes back through Params, leaving
            // only "y1" for AS_GetParams.
            objKNmSoltr.AS_Execute("Execute", "x", ref Params, ref OwnerData);
            Assert.Equal(2, Params);
            Assert.Equal(1, objKNmSoltr.AS_GetParams("Execute", ref OwnerData));
        }
        [Fact]
        public void AS_GetProviderNames_AS_GetParams_AS_RowRequest()
        {
            int RecsOut;
            objKNmSoltr.AS_ApplyUpdates("Nombres", "f1\nf2", -1, out RecsOut, ref OwnerData);
            // The dictionary also holds other tests' providers, so the list is split and searched
            // rather than compared whole.
            Assert.Contains("Nombres", ((string)objKNmSoltr.AS_GetProviderNames()).Split('\n'));
            // AS_GetParams returns the row count. AS_RowRequest echoes a stored row and gives
            // null, not DBNull, for a row it lacks.
            Assert.Equal(2, objKNmSoltr.AS_GetParams("Nombres", ref OwnerData));
            Assert.Equal("f2", objKNmSoltr.AS_RowRequest("Nombres", "f2", 0, ref OwnerData));
            Assert.Null(objKNmSoltr.AS_RowRequest("Nombres", "f3", 0, ref OwnerData));
        }
        [Fact]
        public void AS_DataRequest_AceptaDataDBNull()
        {
            Assert.Equal("a\nb", objKNmSoltr.AS_DataRequest("Data", new object[] { "a", "b" }));
            // DBNull Data must reach Servidor as something that joins to an empty string.
            Assert.Equal("", objKNmSoltr.AS_DataRequest("Data", DBNull.Value));
        }
        [Fact]
        public void Generic_AceptaEntradaDBNull()
        {
            object pDataOUT;
            Assert.Equal(2, objKNmSoltr.Generic(new object[] { "a", "b" }, out pDataOUT));
            Assert.Equal(new object[] { "a", "b" }, pDataOUT);
            // Servidor echoes its input, so the expected length of 1 and the result {""} mean
            // DBNull arrives as a one-element array holding an empty string.
            Assert.Equal(1, objKNmSoltr.Generic(DBNull.Value, out pDataOUT));
            Assert.Equal(new object[] { "" }, pDataOUT);
        }
        [Fact]
        public void BuscarFechaServidor_GenerarRMT_BuscarPathProgramaArreglo()
        {
            object pDataOUT;
            // Servidor runs in this process and returns DateTime.Now, so a window of one minute
            // either side is enough.
            Assert.InRange(objKNmSoltr.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.Equal(3, objKNmSoltr.GenerarRMT(new object[] { "a", "b", "c" }));
            objKNmSoltr.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "U", "ana", out pDataOUT);
            Assert.Equal(new object[] { "NM001.exe", "NM002.exe" }, pDataOUT);
        }
        [Fact]
        public void AsignaEmpresa_EjecutarSQL_RechazoConCodigoYTexto()
        {
            object pDataOUT;
            string pStError;
            // g_Empresa lives in the server session, so AsignaEmpresa has to come before
            // EjecutarSQL on the same connection for "EMP1" to be echoed first.
            objKNmSoltr.AsignaEmpresa(new object[] { "EMP1" });
            Assert.Equal(0, objKNmSoltr.EjecutarSQL(new object[] { "select 1" }, out pDataOUT, out pStError));
            Assert.Equal(new object[] { "EMP1", "select 1" }, pDataOUT);
            Assert.Equal(1, objKNmSoltr.EjecutarSQL(new object[] { "" }, out pDataOUT, out pStError));
            Assert.Equal("Sentencia vacia", pStError);
        }
        [Fact]
        public void Reconexion_AS_GetRecordsVuelveAEntrarYGenericFalla()
        {
            int RecsOut;
            object Params = DBNull.Value;
            object pDataOUT;
            objKNmSoltr.AS_ApplyUpdates("Reconexion", "r1", -1, out RecsOut, ref OwnerData);
            // Rows survive the restart because Proveedores is static. The new session starts
            // without a login, so returning "r1" requires AS_GetRecords to log in again by itself.
            Host.Close();
            Host = Servidor.Abrir(Puerto);
            Assert.Equal("r1", objKNmSoltr.AS_GetRecords("Reconexion", -1, out RecsOut, 0, "", ref Params, ref OwnerData));
            Host.Close();
            Host = Servidor.Abrir(Puerto);
            // After the second restart Generic is expected to throw instead, with a message ending
            // in a text that Servidor never produces.
            COMException ex = Assert.Throws<COMException>(() => objKNmSoltr.Generic(new object[] { "a" }, out pDataOUT));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", ex.Message);
        }
        [Fact]
        public void Dispose_CierraElCanal()
        {
            object pDataOUT;
            // Any call after Dispose must fail as a COMException.
            objKNmSoltr.Dispose();
            Assert.Throws<COMException>(() => objKNmSoltr.Generic(new object[] { "a" }, out pDataOUT));
        }
    }
}
