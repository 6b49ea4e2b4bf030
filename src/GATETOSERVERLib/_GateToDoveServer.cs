/*
 * Wraps an XML-over-HTTP SMS service in a fixed call sequence: Start stores the credentials, a
 * selector call (SmsInsert, SmsStatus, CreditBalance, IdentityCheck or NoteCheck) queues data and
 * sets functionEnum, End sends the request, and the matching ResultOf method reads what End
 * stored. End first looks for an ini file that can override the batch size, the timeouts and the
 * server names, then builds the request XML through the ComApi operation classes, posts it with
 * SendXML.SendXml and turns INSERT, STATUS or ERROR elements into the public lists. Inserts and
 * status queries longer than the batch size go out as several requests. All state lives in public
 * fields shared by every method, so End sends only the operation that was selected last. Callers
 * read failures from RequestErrors, ErrorOccurred or ErrorString.
 */
using ComApi;
using ComApi.ClassProject.Classes;
using ComApi.ClassProject.Helpers;
using ComApi.ClassProject.Operations;
using GATETOSERVERLib.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


namespace GATETOSERVERLib
{
    public class _GateToDoveServer
    {
        #region Links

        /// <summary>
        /// Page names that are appended to GetBaseLink() to form the URL of each operation.
        /// </summary>
        private const string smsInsertLink = "Sms_insreq.asp";
        private const string smsStatusLink = "Sms_stareq.asp";
        private const string smsCreditBalanceLink = "Cre_balreq.asp";
        private const string smsStatusAdvancedLink = "Sms_stareqx.asp";
        private const string smsOriginatorLink = "Id_chkreq.asp";
        private const string smsNoteCheckLink = "note_chkreq.asp";
        /// <summary>
        /// Longest text, in characters, that SmsInsert stores in one MessageContent; longer texts
        /// are split into parts of this size.
        /// </summary>
        private const int messageLengthPack = 160;
        #endregion Links
        /// <summary>
        /// Largest number of messages or status queries sent in one request; End replaces it with
        /// the SMSPack value from the ini file when one is found.
        /// </summary>
        private int pack = 800;

        #region Member Variables

        /// <summary>
        /// Operation that End sends. Each selector method sets it, and End dispatches on it without
        /// resetting it.
        /// </summary>
        public EnumHelper functionEnum;
        public XmlDocument xmlDocument;
        /// <summary>
        /// Raw reply of an identity or note check, parsed later by ResultOfIdentityCheck or
        /// ResultOfNoteCheck.
        /// </summary>
        public object result = "";
        /// <summary>
        /// Created here, so End's null check fails only if a caller assigns null to this field.
        /// </summary>
        public UserInfo userInfo = new UserInfo();

        public string messageContent = "";

        /// <summary>
        /// Queue filled by SmsInsert and drained by End; several SmsInsert calls can be queued
        /// before a single End.
        /// </summary>
        public List<MessageContent> messageList = new List<MessageContent>();
        /// <summary>
        /// Used in both directions: SmsStatus queues GUIDs here with no result text, and End
        /// replaces those entries with the statuses the server returns, which ResultOfStatus then
        /// reads.
        /// </summary>
        public List<ResultOfSMSStatus> resultOfSMSStatusList = new List<ResultOfSMSStatus>();
        /// <summary>
        /// INSERT replies from the last End, in reply order, read by ResultOfInsert.
        /// </summary>
        public List<MessageInsertResponses> messageInsertResponsesList = new List<MessageInsertResponses>();
        /// <summary>
        /// Most error paths replace this list instead of appending to it, and ErrorString and
        /// ErrorOccurred look only at its first entry.
        /// </summary>
        public List<RequestErrors> RequestErrors = new List<RequestErrors>();
        
        /// <summary>
        /// Raw credit-balance reply that ResultOfCreditBalance parses.
        /// </summary>
        public object balanceResult = "";
        /// <summary>
        /// Current slice of messageList while End sends inserts in batches.
        /// </summary>
        public List<MessageContent> BigpackInsertArray = new List<MessageContent>();
        /// <summary>
        /// Current slice of status queries while End sends them in batches.
        /// </summary>
        public List<ResultOfSMSStatus> packOfSMSStatusList = new List<ResultOfSMSStatus>();
        /// <summary>
        /// Working copy of the queued status queries, consumed batch by batch so that
        /// resultOfSMSStatusList can be refilled with replies.
        /// </summary>
        public List<ResultOfSMSStatus> SMSStatusList = new List<ResultOfSMSStatus>();

        public int balanceValue;
        /// <summary>
        /// Set by End to 0 when no error was recorded, otherwise to the ErrorNumber of the first
        /// error.
        /// </summary>
        public int ErrorOccurred;

        /// <summary>
        /// Defaults used when no ini file is found; an ini file replaces all five values on each
        /// End call.
        /// </summary>
        public string ConnectTimeoutlocal = "5000";
        public string SendTimeoutlocal = "5000";
        public string ReceiveTimeoutlocal = "10000";
        public string Serverlocal = "api.zallera.com";
        public string Server2local = "api2.zallera.com";

        #endregion Member Variables

        #region Base

        /// <summary>
        /// Each request URL is this base followed by one of the page-name constants.
        /// </summary>
        public string GetBaseLink()
        {
            return "https://www.zallera.com/api_xml/";
        }

        /// <summary>
        /// Only stores the credentials; nothing is sent until End, and every XML builder receives
        /// userInfo.
        /// </summary>
        public void Start(string username, string password)
        {
            userInfo.Username = username;
            userInfo.Password = password;

        }

        /// <summary>
        /// Sends the queued request for the operation chosen last and stores the reply; on return
        /// messageList is empty after an insert, resultOfSMSStatusList holds the returned
        /// statuses and RequestErrors holds only this call's errors.
        /// </summary>
        public void End()
        {
            // The first matching location wins, and the order is Program Files, Program Files
            // (x86), Windows, then the drive root.
            if(System.IO.File.Exists("C:\\Program Files\\Sms Gateway\\fyDovecl.ini"))
            {
                IniFileFinder.filePath = "C:\\Program Files\\Sms Gateway\\fyDovecl.ini";
                IniFileFinder.folderPath = "C:\\Program Files\\Sms Gateway";
                IniFileFinder.iniFileFound = true;
            }
            else if (System.IO.File.Exists("C:\\Program Files (x86)\\Sms Gateway\\fyDovecl.ini"))
            {
                IniFileFinder.filePath = "C:\\Program Files (x86)\\Sms Gateway\\fyDovecl.ini";
                IniFileFinder.folderPath = "C:\\Program Files (x86)\\Sms Gateway";
                IniFileFinder.iniFileFound = true;
            }
            else if (System.IO.File.Exists("C:\\Windows\\fyDovecl.ini"))
            {
                IniFileFinder.filePath = "C:\\Windows\\fyDovecl.ini";
                IniFileFinder.folderPath = "C:\\Windows";
                IniFileFinder.iniFileFound = true;
            }
            else if (System.IO.File.Exists("C:\\fyDovecl.ini"))
            {
                IniFileFinder.filePath = "C:\\fyDovecl.ini";
                IniFileFinder.folderPath = "C:\\";
                IniFileFinder.iniFileFound = true;
            }
            if (IniFileFinder.iniFileFound)
            {

                
                // The SMS section's SMSPack key sets the batch size for this call and later calls.
                pack = Convert.ToInt32(IniFileFinder.VeriOku("SMS", "SMSPack"));

                // Timeouts and servers come from one ini section and replace the local fields, so
                // later calls keep these values.
                ConnectTimeoutlocal = IniFileFinder.VeriOku("ZALLERA.COM", "ConnectTimeout");
                SendTimeoutlocal = IniFileFinder.VeriOku("ZALLERA.COM", "SendTimeout");
                ReceiveTimeoutlocal = IniFileFinder.VeriOku("ZALLERA.COM", "ReceiveTimeout");
                Serverlocal = IniFileFinder.VeriOku("ZALLERA.COM", "Server");
                Server2local = IniFileFinder.VeriOku("ZALLERA.COM", "Server2");

            }


            // Built fresh on each End from the current local values and passed to every SendXml
            // call below.
            ProgramParameters programParameters = new ProgramParameters();
            programParameters.ConnectTimeout = ConnectTimeoutlocal;
            programParameters.SendTimeout = SendTimeoutlocal;
            programParameters.ReceiveTimeout = ReceiveTimeoutlocal;
            programParameters.Server = Serverlocal;
            programParameters.Server2 = Server2local;

            string smsXml = "";
            if (userInfo != null)
            {
                // Errors from a previous End are cleared before the new request runs.
                RequestErrors = new List<RequestErrors>();
                if (functionEnum == EnumHelper.SMSInsert)
                {
                    // Replies from earlier inserts are dropped, so the list holds only this End's
                    // INSERT results.
                    messageInsertResponsesList = new List<MessageInsertResponses>();
                    // Counts the distinct texts. Three numbers sharing one text give 1 and use the
                    // one-text-many-numbers XML. Texts "A" and "B" give 2 and use the
                    // multi-message XML, as do the parts of a split long message. An empty queue
                    // gives 0 and also takes the multi-message path.
                    if (messageList.Select(x => x.Message).ToList().Distinct().Count() == 1)
                    {
                        // A queue longer than pack is sent in several requests; with pack 800 and
                        // 1700 messages the batches hold 800, 800 and 100.
                        if (messageList.Count > pack)
                        {
                            // Each pass removes the batch it sends from the front of messageList,
                            // so the loop ends once the queue is empty and the messages keep their
                            // queued order.
                            while (messageList.Count > 0)
                            {
                                if (messageList.Count >= pack)
                                {
                                    BigpackInsertArray = messageList.Take(pack).ToList();
                                    messageList.RemoveRange(0, pack);
                                }
                                else
                                {
                                    BigpackInsertArray = messageList.Take(messageList.Count).ToList();
                                    messageList.RemoveRange(0, messageList.Count);
                                }
                                smsXml =
                                    new SmsInsert().CreateXmlForManyNumber(userInfo, BigpackInsertArray);
                                // When the builder returns the string "100" instead of XML,
                                // nothing is sent and a "hatali istek" error with code 1 is
                                // recorded.
                                if (smsXml != "100")
                                {
                                    xmlDocument = new XmlDocument();
                                    // A null resolver keeps LoadXml from fetching external
                                    // resources that the reply refers to.
                                    xmlDocument.XmlResolver = null;
                                    xmlDocument.LoadXml(SendXML.SendXml(smsXml,
                                        GetBaseLink() + smsInsertLink, programParameters));
                                    smsXml = "";
                                    // Any ERROR element marks the whole batch as failed. Otherwise
                                    // each INSERT element's id and res attributes become one
                                    // response, added after those of earlier batches.
                                    var XmlError = xmlDocument.GetElementsByTagName("ERROR");
                                    if (XmlError.Count < 1)
                                    {
                                        foreach (XmlNode item in (xmlDocument.GetElementsByTagName("INSERT")))
                                        {
                                            messageInsertResponsesList.Add(new MessageInsertResponses
                                            {
                                                MessageGuid = item.Attributes["id"].Value,
                                                ResString = item.Attributes["res"].Value
                                            });
                                        }

                                    }
                                    else
                                    {
                                        // Each failing batch replaces the list, so after the loop
                                        // it holds the errors of the last failing batch, while
                                        // responses from successful batches stay in
                                        // messageInsertResponsesList.
                                        RequestErrors = new List<RequestErrors>();
                                        foreach (XmlNode err in XmlError)
                                        {
                                            RequestErrors.Add(new RequestErrors
                                            {
                                                ErrorString = err.InnerText,
                                                ErrorNumber = 1
                                            });
                                        }

                                    }
                                }
                                else
                                {
                                    RequestErrors = new List<RequestErrors>();
                                    RequestErrors.Add(new RequestErrors
                                    {
                                        ErrorString = " hatali istek  ",
                                        ErrorNumber = 1
                                    });

                                }
                            }
                            // The while loop has already emptied messageList; a new list is
                            // assigned anyway.
                            messageList = new List<MessageContent>();
                        }
                        else
                        {
                            // The XML is built from the whole queue, and the queue is emptied
                            // before sending, so the messages are not kept for another attempt
                            // whatever the reply says.
                            smsXml = new SmsInsert().CreateXmlForManyNumber(userInfo, messageList);
                            messageList = new List<MessageContent>();
                            messageInsertResponsesList = new List<MessageInsertResponses>();
                            if (smsXml != "100")
                            {
                                xmlDocument = new XmlDocument();
                                xmlDocument.XmlResolver = null;
                                xmlDocument.LoadXml(SendXML.SendXml(smsXml, GetBaseLink() + smsInsertLink, programParameters));
                                smsXml = "";
                                var XmlError = xmlDocument.GetElementsByTagName("ERROR");
                                if (XmlError.Count < 1)
                                {
                                    foreach (XmlNode item in (xmlDocument.GetElementsByTagName("INSERT")))
                                    {
                                        messageInsertResponsesList.Add(new MessageInsertResponses
                                        {
                                            MessageGuid = item.Attributes["id"].Value,
                                            ResString = item.Attributes["res"].Value
                                        });
                                    }

                                }
                                else
                                {
                                    RequestErrors = new List<RequestErrors>();
                                    foreach (XmlNode err in XmlError)
                                    {
                                        RequestErrors.Add(new RequestErrors
                                        {
                                            ErrorString = err.InnerText,
                                            ErrorNumber = 1
                                        });
                                    }
                                }
                            }
                            else
                            {
                                RequestErrors = new List<RequestErrors>();
                                RequestErrors.Add(new RequestErrors
                                {
                                    ErrorString = "hatali istek ",
                                    ErrorNumber = 1
                                });
                            }
                        }
                    }
                    else
                    {
                        if (messageList.Count > pack)
                        {
                            // Number of batches, rounded up: 1700 messages with pack 800 give 2
                            // full batches plus a remainder of 100, so packCount is 3.
                            var packCount = messageList.Count / pack;
                            if (messageList.Count % pack != 0)
                            {
                                packCount++;
                            }
                            for (var i = 0; i < packCount; i++)
                            {
                                // Only the last batch can be shorter than pack; it takes
                                // everything that is left.
                                if (messageList.Count >= pack)
                                {
                                    BigpackInsertArray = messageList.Take(pack).ToList();
                                    messageList.RemoveRange(0, pack);
                                }
                                else
                                {
                                    BigpackInsertArray = messageList.Take(messageList.Count).ToList();
                                    messageList.RemoveRange(0, messageList.Count);
                                }
                                // The multi-message builder is used here because the queued
                                // messages do not all share one text.
                                smsXml =
                                    new SmsInsert().CreateXmlForMultiMessage(userInfo, BigpackInsertArray);
                                if (smsXml != "100")
                                {
                                    xmlDocument = new XmlDocument();
                                    xmlDocument.XmlResolver = null;
                                    xmlDocument.LoadXml(SendXML.SendXml(smsXml,
                                        GetBaseLink() + smsInsertLink, programParameters));
                                    smsXml = "";
                                    var XmlError = xmlDocument.GetElementsByTagName("ERROR");
                                    if (XmlError.Count < 1)
                                    {
                                        foreach (XmlNode item in (xmlDocument.GetElementsByTagName("INSERT")))
                                        {
                                            messageInsertResponsesList.Add(new MessageInsertResponses
                                            {
                                                MessageGuid = item.Attributes["id"].Value,
                                                ResString = item.Attributes["res"].Value
                                            });
                                        }
                                    }
                                    else
                                    {
                                        RequestErrors = new List<RequestErrors>();
                                        foreach (XmlNode err in XmlError)
                                        {
                                            RequestErrors.Add(new RequestErrors
                                            {
                                                ErrorString = err.InnerText,
                                                ErrorNumber = 1
                                            });
                                        }
                                    }
                                }
                                else
                                {
                                    RequestErrors = new List<RequestErrors>();
                                    RequestErrors.Add(new RequestErrors
                                    {
                                        ErrorString = "hatali istek ",
                                        ErrorNumber = 1
                                    });
                                }
                            }
                        }
                        else
                        {
                            // A queue of at most pack messages is sent in one request and emptied
                            // before sending, so the same discard rule applies as on the
                            // single-text path.
                            smsXml =
                                new SmsInsert().CreateXmlForMultiMessage(userInfo, messageList);
                            messageList = new List<MessageContent>();
                            if (smsXml != "100")
                            {
                                xmlDocument = new XmlDocument();
                                xmlDocument.XmlResolver = null;
                                xmlDocument.LoadXml(SendXML.SendXml(smsXml,
                                    GetBaseLink() + smsInsertLink, programParameters));
                                smsXml = "";
                                var XmlError = xmlDocument.GetElementsByTagName("ERROR");
                                if (XmlError.Count < 1)
                                {
                                    foreach (XmlNode item in (xmlDocument.GetElementsByTagName("INSERT")))
                                    {
                                        messageInsertResponsesList.Add(new MessageInsertResponses
                                        {
                                            MessageGuid = item.Attributes["id"].Value,
                                            ResString = item.Attributes["res"].Value
                                        });
                                    }

                                }
                                else
                                {
                                    RequestErrors = new List<RequestErrors>();
                                    foreach (XmlNode err in XmlError)
                                    {
                                        RequestErrors.Add(new RequestErrors
                                        {
                                            ErrorString = err.InnerText,
                                            ErrorNumber = 1
                                        });
                                    }
                                }
                            }
                            else
                            {
                                RequestErrors = new List<RequestErrors>();
                                RequestErrors.Add(new RequestErrors
                                {
                                    ErrorString = "hatali istek ",
                                    ErrorNumber = 1
                                });
                            }
                        }
                    }
                }
                else if (functionEnum == EnumHelper.CreditBalance)
                {
                    // Credit-balance requests use error code 8 when the builder returns "100".
                    smsXml = new CreditBalance().CreateXml(userInfo);
                    if (smsXml != "100")
                    {
                        xmlDocument = new XmlDocument();
                        xmlDocument.XmlResolver = null;
                        xmlDocument.LoadXml(SendXML.SendXml(smsXml, GetBaseLink() + smsCreditBalanceLink, programParameters));
                        // ResultOfCreditBalance parses balanceResult, not xmlDocument, so this
                        // string is the value the caller sees.
                        balanceResult = SendXML.SendXml(smsXml, GetBaseLink() + smsCreditBalanceLink, programParameters);
                    }
                    else
                    {
                        RequestErrors = new List<RequestErrors>();
                        RequestErrors.Add(new RequestErrors
                        {
                            ErrorString = "hatali istek  ",
                            ErrorNumber = 8
                        });
                    }

                }
                else if (functionEnum == EnumHelper.SMSStatus)
                {
                    // Copies every queued status query, so resultOfSMSStatusList can be cleared
                    // and refilled with the server's STATUS replies.
                    SMSStatusList = new List<ResultOfSMSStatus>(resultOfSMSStatusList.Take(resultOfSMSStatusList.Count));
                    // Same batching as inserts: with pack 800, 1700 queued GUIDs are sent as 800,
                    // 800 and 100, and the replies of every batch collect in
                    // resultOfSMSStatusList.
                    if (SMSStatusList.Count > pack)
                    {
                        resultOfSMSStatusList = new List<ResultOfSMSStatus>();
                        var packCount = SMSStatusList.Count / pack;
                        if (SMSStatusList.Count % pack != 0)
                        {
                            packCount++;
                        }
                        for (var i = 0; i < packCount; i++)
                        {
                            if (SMSStatusList.Count >= pack)
                            {
                                packOfSMSStatusList = SMSStatusList.Take(pack).ToList();
                                SMSStatusList.RemoveRange(0, pack);
                            }
                            else
                            {
                                packOfSMSStatusList = SMSStatusList.Take(SMSStatusList.Count).ToList();
                                SMSStatusList.RemoveRange(0, SMSStatusList.Count);
                            }
                            // Skips sending when the slice is empty.
                            if (packOfSMSStatusList.Count > 0)
                            {
                                smsXml =
                                    new SMSStatus().CreateXml(userInfo, packOfSMSStatusList);
                                // The slice is cleared once its XML is built; only the XML is
                                // needed to send the request.
                                packOfSMSStatusList = new List<ResultOfSMSStatus>();
                                if (smsXml != "100")
                                {
                                    xmlDocument = new XmlDocument();
                                    xmlDocument.XmlResolver = null;
                                    xmlDocument.LoadXml(SendXML.SendXml(smsXml, GetBaseLink() + smsStatusLink,
                                        programParameters));
                                    smsXml = "";
                                    var errorElement = xmlDocument.GetElementsByTagName("ERROR");
                                    // Each STATUS element's id and res attributes become one
                                    // result; any ERROR element replaces RequestErrors with
                                    // entries coded 4.
                                    var statusElement = xmlDocument.GetElementsByTagName("STATUS");
                                    if (errorElement.Count < 1)
                                    {
                                        foreach (XmlNode item in statusElement)
                                        {
                                            resultOfSMSStatusList.Add(new ResultOfSMSStatus
                                            {
                                                MessageGuid = item.Attributes["id"].Value,
                                                ResString = item.Attributes["res"].Value
                                            });
                                        }
                                    }
                                    else
                                    {
                                        RequestErrors = new List<RequestErrors>();
                                        foreach (XmlNode err in errorElement)
                                        {
                                            RequestErrors.Add(new RequestErrors
                                            {
                                                ErrorString = err.InnerText,
                                                ErrorNumber = 4
                                            });
                                        }
                                    }
                                }
                                else
                                {
                                    RequestErrors = new List<RequestErrors>();
                                    RequestErrors.Add(new RequestErrors
                                    {
                                        ErrorString = "hatali istek ",
                                        ErrorNumber = 4
                                    });
                                }
                            }

                        }
                    }
                    else if (resultOfSMSStatusList.Count > 0)
                    {
                        smsXml =
                            new SMSStatus().CreateXml(userInfo, resultOfSMSStatusList);
                        // The queued GUIDs are dropped before sending, so after this call the list
                        // holds only the server's replies, or nothing if the reply has an ERROR
                        // element.
                        resultOfSMSStatusList = new List<ResultOfSMSStatus>();
                        if (smsXml != "100")
                        {
                            xmlDocument = new XmlDocument();
                            xmlDocument.XmlResolver = null;
                            xmlDocument.LoadXml(SendXML.SendXml(smsXml,
                                GetBaseLink() + smsStatusLink, programParameters));
                            smsXml = "";
                            var xmlError = xmlDocument.GetElementsByTagName("ERROR");
                            var xmlStatus = xmlDocument.GetElementsByTagName("STATUS");
                            if (xmlError.Count < 1)
                            {
                                foreach (XmlNode item in xmlStatus)
                                {
                                    resultOfSMSStatusList.Add(new ResultOfSMSStatus
                                    {
                                        MessageGuid = item.Attributes["id"].Value,
                                        ResString = item.Attributes["res"].Value
                                    });
                                }

                            }
                            else
                            {
                                RequestErrors = new List<RequestErrors>();
                                foreach (XmlNode err in xmlError)
                                {
                                    RequestErrors.Add(new RequestErrors
                                    {
                                        ErrorString = err.InnerText,
                                        ErrorNumber = 4
                                    });
                                }
                            }
                        }
                        else
                        {
                            RequestErrors = new List<RequestErrors>();
                            RequestErrors.Add(new RequestErrors
                            {
                                ErrorString = "hatali istek  ",
                                ErrorNumber = 4
                            });
                        }
                    }
                }
                else if (functionEnum == EnumHelper.IdentityCheck)
                {
                    // Only the raw reply is stored in result; ResultOfIdentityCheck parses it
                    // later. A failed build records code 32.
                    smsXml = new IdentityCheck().CreateXml(userInfo);
                    if (smsXml != "100")
                    {
                        result = SendXML.SendXml(smsXml, GetBaseLink() + smsOriginatorLink, programParameters);
                    }
                    else
                    {
                        RequestErrors = new List<RequestErrors>();
                        RequestErrors.Add(new RequestErrors
                        {
                            ErrorString = " hatali istek  ",
                            ErrorNumber = 32
                        });
                    }
                }
                else if (functionEnum == EnumHelper.NoteCheck)
                {
                    // The raw reply is stored in the same result field the identity check uses, so
                    // whichever of the two ran last decides what is parsed. A failed build records
                    // code 16.
                    smsXml = new NoteCheck().CreateXml(userInfo);
                    if (smsXml != "100")
                    {
                        result = SendXML.SendXml(smsXml, GetBaseLink() + smsNoteCheckLink, programParameters);
                    }
                    else
                    {
                        RequestErrors = new List<RequestErrors>();
                        RequestErrors.Add(new RequestErrors
                        {
                            ErrorString = "hatali istek ",
                            ErrorNumber = 16
                        });
                    }
                }
                // Codes by operation: inserts use 1, status queries 4, credit balance 8, note
                // check 16 and identity check 32.
                if (RequestErrors.Count < 1)
                {
                    ErrorOccurred = 0;
                }
                else
                {
                    ErrorOccurred = RequestErrors.First().ErrorNumber;
                }
            }
            else
            {
                // ErrorOccurred keeps its earlier value on this path; the error is visible only
                // through RequestErrors and ErrorString.
                RequestErrors = new List<RequestErrors>();
                RequestErrors.Add(new RequestErrors
                {
                    ErrorString = "Kullanici adi veya sifre bos birakilamaz",
                    ErrorNumber = 5
                });
            }
        }


        #endregion Base
        #region SmsInsert

        /// <summary>
        /// Queues one message for number; End sends it. A 350-character text becomes three entries
        /// of 160, 160 and 30 characters, each with the same number and date. Texts of 160
        /// characters or fewer become one entry.
        /// </summary>
        public void SmsInsert(string number, string messageContent, DateTime dateTime)
        {
            functionEnum = EnumHelper.SMSInsert;
            int messageLength = messageContent.Length;
            if (messageLength > messageLengthPack)
            {
                while (messageContent.Length > 0)
                {
                    // Math.Min lets the last part be shorter than 160 characters, and removing
                    // that part from the front moves the loop forward until the text is used up.
                    var chunk = messageContent.Substring(0, Math.Min(messageLengthPack, messageContent.Length));
                    messageContent = messageContent.Remove(0, chunk.Length);
                    var message = new MessageContent();
                    message.Message = chunk;
                    message.Number = number;
                    // A time that is not later than the current clock is replaced by the current
                    // time; a later time is kept as the scheduled date.
                    var comparison = dateTime.CompareTo(DateTime.Now);
                    if (comparison < 1)
                    {
                        message.Date = DateTime.Now;
                    }
                    else if (comparison == 0)
                    {
                        message.Date = dateTime;
                    }
                    else if (comparison > 0)
                    {
                        message.Date = dateTime;
                    }

                    messageList.Add(message);

                }
            }
            else
            {
                var message = new MessageContent();
                message.Message = messageContent;
                message.Number = number;
                var comparison = dateTime.CompareTo(DateTime.Now);
                if (comparison < 1)
                {
                    message.Date = DateTime.Now;
                }
                else if (comparison == 0)
                {
                    message.Date = dateTime;
                }
                else if (comparison > 0)
                {
                    message.Date = dateTime;
                }
                messageList.Add(message);
            }
        }

        /// <summary>
        /// With index -1 it returns how many INSERT responses End stored. With a valid index it
        /// returns 0 and the GUID and result text, or 1 with empty strings when the GUID is empty.
        /// An index past the end records error code 1 and returns -1.
        /// </summary>
        public long ResultOfInsert(int index, out string smsGuid, out string smsRes)
        {
            if (index < messageInsertResponsesList.Count())
            {
                if (index != -1)
                {
                    if (messageInsertResponsesList[index].MessageGuid != "")
                    {
                        smsGuid = messageInsertResponsesList[index].MessageGuid;
                        smsRes = messageInsertResponsesList[index].ResString;
                        return 0;

                    }
                    else
                    {
                        smsRes = "";
                        smsGuid = "";
                        return 1;
                    }
                }
                else
                {
                    var size = messageInsertResponsesList.Count();
                    smsGuid = null;
                    smsRes = null;
                    return size;
                }

            }
            else
            {
                RequestErrors = new List<RequestErrors>();
                RequestErrors.Add(new RequestErrors
                {
                    ErrorString = "Olmayan bir sms sorgusu yapılamaz.",
                    ErrorNumber = 1
                });
                smsGuid = null;
                smsRes = null;
                return -1;
            }
        }

        #endregion SmsInsert
        #region CreditBalance

        /// <summary>
        /// Only selects the operation; End sends the request and ResultOfCreditBalance reads the
        /// reply.
        /// </summary>
        public void CreditBalance()
        {
            functionEnum = EnumHelper.CreditBalance;
        }

        /// <summary>
        /// Parses the reply that End stored in balanceResult, so End must have run a credit-balance
        /// request first. The first BALANCE element's res attribute becomes the int balance, which
        /// is stored in balanceValue. A missing BALANCE element or any ERROR element records code 8
        /// and returns -1.
        /// </summary>
        public int ResultOfCreditBalance()
        {

            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(balanceResult.ToString());
            var xmlValue = xmlDocument.GetElementsByTagName("BALANCE");
            var xmlError = xmlDocument.GetElementsByTagName("ERROR");
            if (xmlError.Count < 1)
            {
                if (xmlValue.Count > 0)
                {
                    balanceValue = Convert.ToInt32(xmlValue[0].Attributes["res"].Value);
                    return balanceValue;
                }
                else
                {
                    RequestErrors = new List<RequestErrors>();
                    RequestErrors.Add(new RequestErrors
                    {
                        ErrorString = "Balance degeri bulunamadı ",
                        ErrorNumber = 8
                    });
                    return -1;
                }
            }
            else
            {
                RequestErrors = new List<RequestErrors>();
                // Each ERROR element in the reply becomes one entry, replacing earlier errors.
                foreach (XmlNode err in xmlError)
                {
                    RequestErrors.Add(new RequestErrors
                    {
                        ErrorString = err.InnerText,
                        ErrorNumber = 8
                    });
                }
                return -1;
            }
        }


        #endregion CreditBalance
        #region SmsStatus

        /// <summary>
        /// Queues one GUID with no result text. Several calls can be queued before one End, which
        /// replaces the queue with the server's replies.
        /// </summary>
        public void SmsStatus(string smsGuid)
        {
            functionEnum = EnumHelper.SMSStatus;
            resultOfSMSStatusList.Add(new ResultOfSMSStatus
            {
                MessageGuid = smsGuid
            });
        }

        /// <summary>
        /// Same contract as ResultOfInsert, applied to the status results End stored: -1 returns
        /// the count, a valid index returns 0 or 1, and an index past the end records code 4 and
        /// returns -1.
        /// </summary>
        public long ResultOfStatus(int index, out object smsGuid, out object smsRes)
        {
            if (index < resultOfSMSStatusList.Count())
            {
                if (index != -1)
                {
                    if (resultOfSMSStatusList[index].MessageGuid != "")
                    {
                        smsGuid = resultOfSMSStatusList[index].MessageGuid;
                        smsRes = resultOfSMSStatusList[index].ResString;
                        return 0;

                    }
                    else
                    {
                        smsRes = "";
                        smsGuid = "";
                        return 1;
                    }
                }
                else
                {
                    var size = resultOfSMSStatusList.Count();
                    smsGuid = null;
                    smsRes = null;
                    return size;
                }

            }
            else
            {
                RequestErrors = new List<RequestErrors>();
                RequestErrors.Add(new RequestErrors
                {
                    ErrorString = "Olmayan bir sms sorgusu yapılamaz.",
                    ErrorNumber = 4
                });
                smsGuid = null;
                smsRes = null;
                return -1;
            }
        }

        #endregion SmsStatus
        #region IdentityCheck

        /// <summary>
        /// Only selects the operation; End sends it, and ResultOfIdentityCheck reads the reply.
        /// </summary>
        public void IdentityCheck()
        {
            functionEnum = EnumHelper.IdentityCheck;
        }

        /// <summary>
        /// Returns the res attribute of the first ID element in the stored reply, or an empty
        /// string when there is no ID element.
        /// </summary>
        public string ResultOfIdentityCheck()
        {
            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(result.ToString());
            var xmlValue = xmlDocument.GetElementsByTagName("ID");
            if (xmlValue.Count > 0)
            {
                return xmlValue[0].Attributes["res"].Value;
            }
            else
            {
                return "";
            }
        }

        #endregion IdentityCheck
        #region NoteCheck

        /// <summary>
        /// Only selects the operation; End sends it, and ResultOfNoteCheck reads the reply.
        /// </summary>
        public void NoteCheck()
        {
            functionEnum = EnumHelper.NoteCheck;
        }

        /// <summary>
        /// Reads the same ID element and res attribute as ResultOfIdentityCheck, from the reply End
        /// stored in result, and returns an empty string when there is none.
        /// </summary>
        public string ResultOfNoteCheck()
        {
            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(result.ToString());
            var xmlValue = xmlDocument.GetElementsByTagName("ID");
            if (xmlValue.Count > 0)
            {
                return xmlValue[0].Attributes["res"].Value;
            }
            else
            {
                return "";
            }
        }



        #endregion NoteCheck
        #region ErrorCheck

        /// <summary>
        /// Returns the text of the first recorded error, or "0" when no error is recorded.
        /// </summary>
        public string ErrorString(long index)
        {
            if (RequestErrors.Count > 0)
            {
                return RequestErrors.First().ErrorString;
            }
            else
            {
                return "0";
            }
        }

        #endregion ErrorCheck

    }
}
