// Hace la parte del programa Delphi: Cliente.exe direccion servicio usuario clave
using System;
using KNmSoltrBD;
namespace Cliente
{
    class Program
    {
        static void Main(string[] args)
        {
            KNmSoltr objKNmSoltr = new KNmSoltr();
            // Both variables refer to the same object: IKNmSoltr for the Kactus calls and
            // Midas.IAppServer for the provider calls.
            IKNmSoltr objServidor = objKNmSoltr;
            Midas.IAppServer objAppServer = objKNmSoltr;
            object pDataOUT;
            string pStError;
            // The address and service come from the first two arguments, and the user and key from
            // the next two; fewer than four arguments throws IndexOutOfRangeException.
            objServidor.Set_Appserver(args[0], args[1]);
            int ret = objServidor.ProgramLogin(new object[] { args[2], args[3] }, out pDataOUT, out pStError);
            Console.WriteLine("ProgramLogin: " + ret + " " + pStError);
            // The other calls run only after a login that returns 0; any other code comes with its
            // text in pStError.
            if (ret == 0)
            {
                Console.WriteLine("Usuario: " + ((object[])pDataOUT)[0]);
                Console.WriteLine("Fecha del servidor: " + objServidor.BuscarFechaServidor());
                Console.WriteLine("Proveedores: " + objAppServer.AS_GetProviderNames());
            }
            objKNmSoltr.Dispose();
        }
    }
}
