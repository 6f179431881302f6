/*
 * Exposes a COM object (IKNmSoltr plus Midas.IAppServer) that forwards each call to a WCF channel
 * of ServiceReference.IKNmSoltrWCF and turns service errors into COMException for the COM caller.
 * Set_Appserver must run first, because it builds the channel from two values that every later
 * call uses. ProgramLogin keeps its input, so InicializaServer can rebuild the channel from the
 * saved values and replay that login after a connection failure. Several data methods then retry
 * their call once. Dispose closes the channel, or aborts it if it has faulted.
 */
using System;
using System.Runtime.InteropServices;
using KNmSoltrBD;
using KactusDiscovery;
namespace KNmSoltrBD
{
    /// <summary>
    /// COM clients bind to this GUID, so changing it or reordering members can break compiled
    /// clients that call through the interface.
    /// </summary>
    [Guid("E75F4020-8574-4AE8-8BD0-7310F229C10C")]
    [ComVisible(true)]
    public interface IKNmSoltr
    {
        /// <summary>
        /// Must be called before any other member, since they all dereference the channel it
        /// creates.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        /// <summary>
        /// Returns the server's code; InicializaServer treats any non-zero value as a failed login.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
    /// <summary>
    /// AutoDual makes COM generate a dual class interface over all public members, including the
    /// Midas.IAppServer ones, under this ProgId.
    /// </summary>
    [Guid("171FCDB0-F0E7-4CBA-B668-05E81B02F601")]
    [ProgId("KNmSoltrBD.KNmSoltr")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class KNmSoltr : IKNmSoltr, Midas.IAppServer, IDisposable
    {
        //******************
        //CLASE DEL .NET
        //*****************
        String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Null until Set_Appserver runs, and replaced whenever InicializaServer reconnects.
        /// </summary>
        private ServiceReference.IKNmSoltrWCF com;
        /// <summary>
        /// Last input given to ProgramLogin, replayed by InicializaServer when it reconnects.
        /// </summary>
        private Object g_data_in;
        /// <summary>
        /// Receives the output of the replayed login; only InicializaServer writes here.
        /// </summary>
        private Object g_data_out;
        /// <summary>
        /// Error text from the replayed login; it becomes the COMException message when that login
        /// returns non-zero.
        /// </summary>
        private String g_Txterror;
        /// <summary>
        /// Saved by Set_Appserver so InicializaServer can build a new channel with the same two
        /// values.
        /// </summary>
        private String g_valueA;
        private String g_valueB;
        public KNmSoltr()
        {
        }
        /// <summary>
        /// Rebuilds the channel and logs in again with the saved input. If ProgramLogin times out,
        /// it returns -1 with the timeout text in g_Txterror, so this throws a COMException
        /// carrying that text.
        /// </summary>
        void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            int p_Resp = ProgramLogin(g_data_in, out g_data_out, out g_Txterror);
            if (p_Resp != 0)
            {
                throw new COMException(g_Txterror);
            }
        }
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            // A new channel is built on every call, and the previous reference is simply replaced.
            com = new ServiceWrapper<ServiceReference.IKNmSoltrWCF>(valueA, valueB).Channel;
        }
        #region Funciones Usadas en PL
        /// <summary>
        /// A null result becomes DBNull.Value, which COM interop marshals as a Null variant rather
        /// than an Empty one.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            int TmpErrorCount;
            object ObjReturn, ObjReturn2;
            try
            {
                ObjReturn = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out TmpErrorCount, ref OwnerData);
                ErrorCount = TmpErrorCount;
                if (ObjReturn == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return ObjReturn;
                }
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                // Reconnects and retries once. Any exception from the retry leaves the method
                // unwrapped, because the sibling catch clauses do not cover code inside a catch
                // block.
                InicializaServer();
                ObjReturn2 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out TmpErrorCount, ref OwnerData);
                ErrorCount = TmpErrorCount;
                if (ObjReturn2 == null)
                {
                    return DBNull.Value;
                }
                return ObjReturn2;


            }
            catch (TimeoutException te)
            {
                // Reconnects but does not retry. The message is the type name joined directly to
                // the inactivity text, e.g. "System.TimeoutException" + "El tiempo…" with no space
                // between them.
                InicializaServer();
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Joins the type name and message with no separator.
                throw new COMException(ex.GetType().FullName + ex.Message);

            }
        }
        /// <summary>
        /// Normalizes the COM inputs before the call: a null CommandText becomes "", and Params is
        /// wrapped into an array when it is not one. For example, DBNull turns into "" and then
        /// {""}, while an object[] {1, 2} is passed unchanged.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            int rOutTmp;
            CommandText = CommandText == null ? "" : CommandText;

            object ObjReturn, ObjReturn2, ObjReturn3;
            Params = Params is System.DBNull ? "" : Params;
            object[] ParTmp;
            if (Params is Object[] && !(Params is System.DBNull))
            {
                ParTmp = (object[])Params;
            }
            else
            {
                ParTmp = new object[1];
                ParTmp[0] = Params;
            }

            try
            {
                ObjReturn = com.AS_GetRecords(ProviderName, Count, out rOutTmp, Options, CommandText, ref ParTmp, ref OwnerData);
                RecsOut = rOutTmp;
                // The caller's Params comes back as an empty string; whatever the service wrote
                // into ParTmp is not copied back.
                Params = "";
                return ObjReturn;
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                // Reconnects and retries once; a failure on the retry escapes as the raw
                // exception.
                InicializaServer();
                ObjReturn2 = com.AS_GetRecords(ProviderName, Count, out rOutTmp, Options, CommandText, ref ParTmp, ref OwnerData);
                RecsOut = rOutTmp;
                Params = "";
                return ObjReturn2;

            }
            catch (TimeoutException te)
            {
                // Unlike AS_ApplyUpdates, a timeout here also retries after reconnecting.
                InicializaServer();
                ObjReturn3 = com.AS_GetRecords(ProviderName, Count, out rOutTmp, Options, CommandText, ref ParTmp, ref OwnerData);
                RecsOut = rOutTmp;
                Params = "";
                return ObjReturn3;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);

            }
        }
        /// <summary>
        /// Data must be DBNull or an object[]. The cast runs outside the try, so any other type
        /// throws InvalidCastException without conversion to COMException. DBNull is sent as {""}.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            System.Object[] ObjTmp;
            if (!(Data is System.DBNull))
            {
                ObjTmp = (object[])Data;
            }
            else
            {
                ObjTmp = new object[1];
                ObjTmp[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, ObjTmp);
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                // Reconnects and retries once; an exception on the retry is not wrapped.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, ObjTmp);

            }
            catch (TimeoutException te)
            {
                // No reconnect on timeout here, so the next call still uses the current channel.
                throw new COMException(te.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);

            }
        }
        public object AS_GetProviderNames()
        {

            try
            {
                // Forwards the call with no arguments; on a communication failure it reconnects
                // and repeats it once.
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                InicializaServer();
                return com.AS_GetProviderNames();

            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);

            }

        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                // OwnerData passes by reference straight through, so the service's updated value
                // reaches the COM caller.
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);

            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);

            }

        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                // Row is forwarded as is, with no DBNull or array normalization.
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);

            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);

            }

        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {

            try
            {
                // Params and OwnerData are passed by reference straight through. Unlike the other
                // data calls, a communication failure is reported without reconnecting.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);

            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {

                throw new COMException(ce.Message);

            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);

            }

        }
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the cast and the call, so it is kept even when the
                // login fails or the input is not an array.
                g_data_in = p_data_in; // Las guarda para que al resetear la conexion, de ser necesario, las pueda usar
                // A non-array input throws InvalidCastException here, and the general catch turns
                // it into a COMException with only its message.
                object[] p_data_in2 = (object[])p_data_in;
                object[] p_data_out2;

                int ret = com.ProgramLogin(p_data_in2, out p_data_out2, out p_txtError);
                p_data_out = p_data_out2;
                return ret;
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                // Both branches throw the same COMException. This method does not reconnect,
                // because InicializaServer calls it, and reconnecting here would re-enter this
                // method.
                if (((System.ServiceModel.IClientChannel)com).State != System.ServiceModel.CommunicationState.Opened)
                    throw new COMException(ce.Message);
                throw new COMException(ce.Message);

            }
            catch (TimeoutException te)
            {
                // A timeout is reported as a return code instead of an exception: -1, a boxed 0 as
                // output and the timeout text as error.
                p_data_out = 0;
                p_txtError = te.Message;

                return -1;
            }
            catch (Exception ex)
            {
                // Carries only the message, without the type name used elsewhere.
                throw new COMException(ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// DBNull is sent as {""}. Any other value must be an object[]; the cast is outside the
        /// try, so a wrong type escapes as InvalidCastException.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] TmpIn;
            if (pDataIN is System.DBNull)
            {
                TmpIn = new object[1];
                TmpIn[0] = "";
            }
            else
            {
                TmpIn = (object[])pDataIN;

            }
            try
            {
                object[] TmpOut;
                int ret = com.Generic(TmpIn, out TmpOut);
                pDataOUT = TmpOut;
                return ret;
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                // A communication failure gets no reconnect; the caller sees the type name plus
                // the inactivity text.
                throw new COMException(ce.GetType().FullName + this.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);

            }

        }
        public DateTime BuscarFechaServidor()
        {
           
            try
            {
                // Returns the server's date. Errors here join the type name and text with two
                // spaces.
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);

            }

        }
        public void ActualizarSalidas(string pStCodProg)
        {

            try
            {
                // Forwards the program code; failures are wrapped like the other calls, without
                // reconnecting.
                com.ActualizarSalidas(pStCodProg);

            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {

                throw new COMException(ex.GetType().FullName + "  " + ex.Message);

            }

        }
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so DBNull or a non-array input comes back as a
                // COMException from the general catch.
                Object[] TmpIn = (object[])pArrPrograma;
                object[] pDataOUT2;
                com.BuscarPathProgramaArreglo(TmpIn, pStParams, pStTipUsua, pStCodUsua, out pDataOUT2);
                pDataOUT = pDataOUT2;
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);

            }

        }
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Input must be an object[]; the server's integer result is returned unchanged.
                Object[] TmpIn = (object[])pDataIN;

                int ret = com.GenerarRMT(TmpIn);

                return ret;
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);

            }

        }
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Input must be an object[]; failures are wrapped and are not retried.
                Object[] TmpIn = (object[])pDataIN;
                com.AsignaEmpresa(TmpIn);

            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {

                throw new COMException(ex.GetType().FullName + "  " + ex.Message);

            }

        }
        /// <summary>
        /// The only call outside the data-provider group that reconnects and retries on a
        /// communication failure.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] TmpIn, pDataOUT2, TmpIn2, pDataOUT3;

            try {

                TmpIn = (Object[])pDataIN;

                int resp = com.EjecutarSQL(TmpIn, out pDataOUT2, out pStError); 
                pDataOUT = pDataOUT2;

                return resp;
            }
            catch (System.ServiceModel.FaultException se)
            {
                throw new COMException(se.Message);
            }

            catch (System.ServiceModel.CommunicationException ce)
            {
                
                InicializaServer();
                // Casts the original input again, which the retry can do because a failed first
                // call does not change pDataIN.
                TmpIn2 = (Object[])pDataIN;
                // An exception from this retry escapes unwrapped, as in the other retrying catch
                // blocks.
                int resp2 = com.EjecutarSQL(TmpIn2, out pDataOUT3, out pStError);
                pDataOUT = pDataOUT3;

                return resp2;
            }
            catch (TimeoutException te)
            {
                // Reconnects after a timeout but throws instead of retrying, so the caller must
                // repeat the statement.
                InicializaServer();
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
          }

        void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Does nothing when Set_Appserver never ran. A faulted channel is aborted because Close on
        /// a faulted WCF channel throws; any other channel is closed normally.
        /// </summary>
        public void Dispose()
        {
            if (com !=null)
            {
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            
            }
        }
        //******************
        //CIERRE CLASE DEL .NET
        //*****************
    }
}
