/*
 * Runs _GateToDoveServer end to end against an in-process Gateway on a free loopback port, with
 * both server settings pointed at it and the account logged in. xUnit builds a new instance for
 * each test, so each test gets a fresh Gateway holding 100 credits. Dispose stops the Gateway,
 * deletes the ini file and clears the static IniFileFinder.iniFileFound. Parallel runs are turned
 * off because the ini path and IniFileFinder's fields are shared by every test. The tests check
 * the ids, result codes and error texts the facade records, and the credits the Gateway has left.
 */
using ComApi.ClassProject.Helpers;
using GatewayStub;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GATETOSERVERLib.Tests
{
    /// <summary>
    /// Drives _GateToDoveServer as a calling program does, against the gateway stand-in.
    /// </summary>
    public class FacadeTests : IDisposable
    {
        private readonly Gateway gateway = new Gateway("demo", "demo", 100, "DEMO", "Demo account");
        private readonly string server;
        private readonly _GateToDoveServer gate = new _GateToDoveServer();

        public FacadeTests()
        {
            var port = FreePort();
            gateway.Start(port);
            server = "http://127.0.0.1:" + port;
            gate.Serverlocal = server;
            gate.Server2local = server;
            gate.Start("demo", "demo");
        }

        public void Dispose()
        {
            gateway.Stop();
            // iniFileFound is static, so without this reset a value set in one test would carry
            // into the next.
            File.Delete("C:\\fyDovecl.ini");
            IniFileFinder.iniFileFound = false;
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick a free port, which is read back and then released
        /// for the caller to use.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Nothing listens on this port, so a connection to it fails; it serves as a server that
        /// cannot answer.
        /// </summary>
        private static string ClosedServer()
        {
            return "http://127.0.0.1:" + FreePort();
        }

        /// <summary>
        /// Writes the ini file that End finds at the drive root, here a file in the working
        /// directory, with Server at the stand-in.
        /// </summary>
        private void WriteIni(int smsPack)
        {
            // Server2 is a closed port, so only Server, the Gateway, can answer a request made
            // with these settings.
            var text = "[SMS]\nSMSPack=" + smsPack + "\n[ZALLERA.COM]\nServer=" + server + "\nServer2=" + ClosedServer()
                + "\nConnectTimeout=5000\nSendTimeout=5000\nReceiveTimeout=10000\n";
            File.WriteAllText("C:\\fyDovecl.ini", text);
        }

        private void Insert(string text, params string[] numbers)
        {
            foreach (var number in numbers)
            {
                gate.SmsInsert(number, text, DateTime.Now);
            }
            gate.End();
        }

        /// <summary>
        /// Reads the count with index -1, then asserts that every result is 0 and collects its
        /// guid. A test that expects an invalid number must therefore call ResultOfInsert itself
        /// instead.
        /// </summary>
        private List<string> Ids()
        {
            var ids = new List<string>();
            var count = gate.ResultOfInsert(-1, out string smsGuid, out string smsRes);
            for (var i = 0; i < count; i++)
            {
                Assert.Equal(0, gate.ResultOfInsert(i, out smsGuid, out smsRes));
                ids.Add(smsGuid);
            }
            return ids;
        }

        [Fact]
        public void OneTextToSeveralNumbersGivesAnIdForEach()
        {
            // One text to three numbers: the Gateway takes one credit per accepted TO, so 100 - 3
            // = 97.
            Insert("Merhaba", "905551", "905552", "905553");
            Assert.Equal(0, gate.ErrorOccurred);
            Assert.Equal(3, Ids().Distinct().Count());
            Assert.Equal(97, gateway.Credits);
        }

        [Fact]
        public void LongTextIsSentInChunksOf160()
        {
            // 330 characters at 160 a part make 160 + 160 + 10, so three ids and three credits.
            Insert(new string('a', 330), "905551");
            Assert.Equal(3, Ids().Count);
            Assert.Equal(97, gateway.Credits);
        }

        [Fact]
        public void SmsStatusTellsWaitingSentAndUnknown()
        {
            // The first message is dated an hour ahead, so the Gateway reports it waiting; the
            // second is due now and reports sent.
            gate.SmsInsert("905551", "Merhaba", DateTime.Now.AddHours(1));
            gate.SmsInsert("905552", "Merhaba", DateTime.Now);
            gate.End();
            // A new guid that was never inserted is appended, so the third status comes back
            // unknown, which the facade is expected to give as result 1.
            foreach (var id in Ids().Append(Guid.NewGuid().ToString()))
            {
                gate.SmsStatus(id);
            }
            gate.End();
            Assert.Equal(0, gate.ResultOfStatus(0, out object smsGuid, out object smsRes));
            Assert.Equal("waiting", smsRes);
            gate.ResultOfStatus(1, out smsGuid, out smsRes);
            Assert.Equal("sent", smsRes);
            Assert.Equal(1, gate.ResultOfStatus(2, out smsGuid, out smsRes));
        }

        [Fact]
        public void CreditBalanceIsTheCreditsLeft()
        {
            // Two inserts take two of the 100 credits, so the balance read back is 98.
            Insert("Merhaba", "905551", "905552");
            gate.CreditBalance();
            gate.End();
            Assert.Equal(98, gate.ResultOfCreditBalance());
        }

        [Fact]
        public void IdentityCheckAndNoteCheckReadTheAccount()
        {
            gate.IdentityCheck();
            gate.End();
            Assert.Equal("DEMO", gate.ResultOfIdentityCheck());
            gate.NoteCheck();
            gate.End();
            Assert.Equal("Demo account", gate.ResultOfNoteCheck());
        }

        [Fact]
        public void SettingsComeFromTheIniFile()
        {
            // The facade's own server settings point at closed ports. The insert can therefore
            // only succeed when End takes Server from the ini file, which points at the Gateway.
            WriteIni(800);
            gate.Serverlocal = ClosedServer();
            gate.Server2local = ClosedServer();
            Insert("Merhaba", "905551");
            Assert.Equal(0, gate.ErrorOccurred);
            Assert.Single(Ids());
        }

        [Fact]
        public void GatewayRefusalsAreRecorded()
        {
            // A wrong password makes the Gateway answer with an ERROR, whose text is expected back
            // as ErrorString(0).
            gate.Start("demo", "yanlis");
            Insert("Merhaba", "905551");
            Assert.Equal(1, gate.ErrorOccurred);
            Assert.Equal("Wrong user name or password", gate.ErrorString(0));

            gate.Start("demo", "demo");
            // One credit for two valid numbers: the Gateway refuses the whole insert, takes
            // nothing and gives no ids.
            gateway.Credits = 1;
            Insert("Merhaba", "905551", "905552");
            Assert.Equal(1, gate.ErrorOccurred);
            Assert.StartsWith("Not enough credits", gate.ErrorString(0));
            Assert.Empty(Ids());
            Assert.Equal(1, gateway.Credits);

            // A later job that succeeds must bring ErrorOccurred back to 0.
            gate.CreditBalance();
            gate.End();
            Assert.Equal(0, gate.ErrorOccurred);
        }

        [Fact]
        public void EmptyPasswordSendsNothing()
        {
            // With an empty password the builder returns "100" instead of XML, so the Gateway sees
            // no request and keeps all 100 credits.
            gate.Start("demo", "");
            Insert("Merhaba", "905551");
            Assert.Equal(1, gate.ErrorOccurred);
            Assert.Equal("hatali istek", gate.ErrorString(0).Trim());
            Assert.Equal(100, gateway.Credits);
        }

        [Fact]
        public void InvalidNumberAndIndexPastTheEnd()
        {
            // "90a55" holds a letter, so the Gateway gives its INSERT an empty id and takes no
            // credit. The results are then 0 for the first number, 1 for the second and -1 past
            // the end, with 99 credits left.
            Insert("Merhaba", "905551", "90a55");
            Assert.Equal(0, gate.ResultOfInsert(0, out string smsGuid, out string smsRes));
            Assert.Equal(1, gate.ResultOfInsert(1, out smsGuid, out smsRes));
            Assert.Equal(-1, gate.ResultOfInsert(2, out smsGuid, out smsRes));
            Assert.Equal(99, gateway.Credits);
        }

        [Fact]
        public void Server2ServesWhereServerIsClosedAndBothClosedIsAnError()
        {
            // With Server closed the request still reaches the Gateway through Server2. Once both
            // are closed there is no reply, so an error is recorded and no ids come back.
            gate.Serverlocal = ClosedServer();
            Insert("Merhaba", "905551");
            Assert.Equal(0, gate.ErrorOccurred);
            Assert.Single(Ids());

            gate.Server2local = ClosedServer();
            Insert("Merhaba", "905551");
            Assert.Equal(1, gate.ErrorOccurred);
            Assert.NotEqual("0", gate.ErrorString(0));
            Assert.Empty(Ids());
        }

        [Fact]
        public void OneTextOverPackKeepsTheIdsOfEveryBatch()
        {
            // A pack of 2 with three numbers sharing one text is expected to go out in more than
            // one batch, and the ids of all three must be kept.
            WriteIni(2);
            Insert("Merhaba", "905551", "905552", "905553");
            Assert.Equal(3, Ids().Count);
        }

        [Fact]
        public void DifferentTextsOnAnExactMultipleOfPackSendNoEmptyBatch()
        {
            // Four different texts with a pack of 2 fill exactly two batches; the test checks that
            // no error is recorded and that four ids come back.
            WriteIni(2);
            for (var i = 0; i < 4; i++)
            {
                gate.SmsInsert("90555" + i, "Mesaj " + i, DateTime.Now);
            }
            gate.End();
            Assert.Equal(0, gate.ErrorOccurred);
            Assert.Equal(4, Ids().Count);
        }

        [Fact]
        public void DifferentTextsAreNotSentAgainByTheNextEnd()
        {
            // After End has sent the first two texts, the next End must send only the new one.
            // That gives one id, and three credits taken in all, 100 - 3 = 97.
            gate.SmsInsert("905551", "bir", DateTime.Now);
            gate.SmsInsert("905552", "iki", DateTime.Now);
            gate.End();
            Insert("uc", "905553");
            Assert.Single(Ids());
            Assert.Equal(97, gateway.Credits);
        }
    }
}
