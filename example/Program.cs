/*
 * Runs each job of _GateToDoveServer in turn against one server. It queues one SMS per number,
 * sends them with End, queues a status query for each insert that returned 0, then asks for the
 * credit balance, the originator and the note. Every job follows the same order: queue, call End,
 * then read the ResultOf values.
 */
using GATETOSERVERLib;
using System;

namespace Example
{
    /// <summary>
    /// Drives every job of the facade as a calling program would:
    /// dotnet run --project example -- SERVER USER PASSWORD TEXT NUMBER...
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// args[0] to args[2] are read unconditionally, so fewer than three arguments throws
        /// IndexOutOfRangeException. args[3] is read only when at least one number follows it.
        /// </summary>
        public static void Main(string[] args)
        {
            var gate = new _GateToDoveServer();
            gate.Serverlocal = args[0];
            gate.Server2local = args[0];
            gate.Start(args[1], args[2]);
            for (var i = 4; i < args.Length; i++)
            {
                gate.SmsInsert(args[i], args[3], DateTime.Now);
            }
            End(gate);
            // Index -1 asks for the count of insert results; the out values from this call are not
            // printed.
            var count = gate.ResultOfInsert(-1, out string smsGuid, out string smsRes);
            for (var i = 0; i < count; i++)
            {
                // Only a result of 0 has its guid queued for a status query, but every result is
                // printed.
                if (gate.ResultOfInsert(i, out smsGuid, out smsRes) == 0)
                {
                    gate.SmsStatus(smsGuid);
                }
                Console.WriteLine("Insert " + i + ": " + smsGuid + " " + smsRes);
            }
            End(gate);
            count = gate.ResultOfStatus(-1, out object statusGuid, out object statusRes);
            for (var i = 0; i < count; i++)
            {
                gate.ResultOfStatus(i, out statusGuid, out statusRes);
                Console.WriteLine("Status " + i + ": " + statusGuid + " " + statusRes);
            }
            gate.CreditBalance();
            End(gate);
            Console.WriteLine("Credit balance: " + gate.ResultOfCreditBalance());
            gate.IdentityCheck();
            End(gate);
            Console.WriteLine("Originator: " + gate.ResultOfIdentityCheck());
            gate.NoteCheck();
            End(gate);
            Console.WriteLine("Note: " + gate.ResultOfNoteCheck());
        }

        /// <summary>
        /// Runs whatever is queued and prints the error number with ErrorString(0) when
        /// ErrorOccurred is non-zero. The program carries on either way.
        /// </summary>
        private static void End(_GateToDoveServer gate)
        {
            gate.End();
            if (gate.ErrorOccurred != 0)
            {
                Console.WriteLine("Error " + gate.ErrorOccurred + ": " + gate.ErrorString(0));
            }
        }
    }
}
