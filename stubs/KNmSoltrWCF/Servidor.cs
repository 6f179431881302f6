// Stand-in for the Kactus app server KNmSoltrWCF, which can't be had here: it hosts the contract
// IKNmSoltrWCF with WCF's ServiceHost on localhost and answers from rows of text kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmSoltrBD.ServiceReference;
namespace KNmSoltrWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servidor : IKNmSoltrWCF
    {
        // Proveedores y sus filas, compartidos por todas las sesiones
        static Dictionary<string, List<string>> Proveedores = new Dictionary<string, List<string>>();
        private bool g_Sesion;
        private object g_Empresa;

        static void Main(string[] args)
        {
            int pInPuerto = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Abrir(pInPuerto);
            Console.WriteLine("KNmSoltrWCF en net.tcp://localhost:" + pInPuerto + "/KNmSoltrWCF");
            Thread.Sleep(Timeout.Infinite);
        }
        public static ServiceHost Abrir(int pInPuerto)
        {
            ServiceHost host = new ServiceHost(typeof(Servidor));
            host.AddServiceEndpoint(typeof(IKNmSoltrWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + pInPuerto + "/KNmSoltrWCF");
            host.Open();
            return host;
        }
        void Validar(string pStOperacion, object pArgumento)
        {
            Console.WriteLine(pStOperacion + " " + (pArgumento is object[] ? ((object[])pArgumento)[0] : pArgumento));
            if (!g_Sesion)
            {
                throw new FaultException("Sesion no iniciada");
            }
        }
        List<string> Filas(string ProviderName)
        {
            List<string> Tmp;
            return Proveedores.TryGetValue(ProviderName, out Tmp) ? Tmp : new List<string>();
        }
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + pDataIN[0]);
            if (string.IsNullOrEmpty((string)pDataIN[0]) || string.IsNullOrEmpty((string)pDataIN[1]))
            {
                pDataOUT = new object[0];
                pStError = "Usuario o clave vacios";
                return 1;
            }
            g_Sesion = true;
            pDataOUT = new object[] { pDataIN[0] };
            pStError = "";
            return 0;
        }
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Validar("AS_ApplyUpdates", ProviderName);
            List<string> Errores = new List<string>();
            lock (Proveedores)
            {
                if (!Proveedores.ContainsKey(ProviderName))
                {
                    Proveedores[ProviderName] = new List<string>();
                }
                foreach (string Fila in ((string)Delta).Split('\n'))
                {
                    if (Proveedores[ProviderName].Contains(Fila))
                    {
                        Errores.Add(Fila);
                    }
                    else
                    {
                        Proveedores[ProviderName].Add(Fila);
                    }
                }
            }
            ErrorCount = Errores.Count;
            return Errores.Count == 0 ? null : string.Join("\n", Errores);
        }
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Validar("AS_GetRecords", ProviderName);
            lock (Proveedores)
            {
                IEnumerable<string> Tmp = Filas(ProviderName).Where(Fila => Fila.Contains(CommandText));
                string[] Registros = (Count >= 0 ? Tmp.Take(Count) : Tmp).ToArray();
                RecsOut = Registros.Length;
                return string.Join("\n", Registros);
            }
        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Validar("AS_Execute", ProviderName);
            lock (Proveedores)
            {
                Params = Filas(ProviderName).RemoveAll(Fila => Fila.Contains(CommandText));
            }
        }
        public object AS_GetProviderNames()
        {
            Validar("AS_GetProviderNames", null);
            lock (Proveedores)
            {
                return string.Join("\n", Proveedores.Keys);
            }
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Validar("AS_GetParams", ProviderName);
            lock (Proveedores)
            {
                return Filas(ProviderName).Count;
            }
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Validar("AS_RowRequest", ProviderName);
            lock (Proveedores)
            {
                return Filas(ProviderName).Contains(Row as string) ? Row : null;
            }
        }
        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Validar("AS_DataRequest", ProviderName);
            return string.Join("\n", Data);
        }
        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Validar("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }
        public DateTime BuscarFechaServidor()
        {
            Validar("BuscarFechaServidor", null);
            return DateTime.Now;
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            Validar("ActualizarSalidas", pStCodProg);
        }
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Validar("BuscarPathProgramaArreglo", pArrPrograma);
            pDataOUT = pArrPrograma.Select(Programa => (object)(Programa + ".exe")).ToArray();
        }
        public int GenerarRMT(object[] pDataIN)
        {
            Validar("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }
        public void AsignaEmpresa(object[] pDataIN)
        {
            Validar("AsignaEmpresa", pDataIN);
            g_Empresa = pDataIN[0];
        }
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Validar("EjecutarSQL", pDataIN);
            if (string.IsNullOrEmpty((string)pDataIN[0]))
            {
                pDataOUT = new object[0];
                pStError = "Sentencia vacia";
                return 1;
            }
            pDataOUT = new object[] { g_Empresa, pDataIN[0] };
            pStError = "";
            return 0;
        }
    }
}
