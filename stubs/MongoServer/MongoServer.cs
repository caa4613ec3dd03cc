// Replacement for the MongoDB server: a small wire-protocol server on 127.0.0.1 that the real
// MongoDB.Driver talks to unchanged. Data lives in memory per database and collection, loaded at
// start from JSON files named <database>.<collection>.json (an array of documents each). It answers
// the handshake (OP_QUERY and OP_MSG hello) and the find, insert and update ($set) commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoServer
{
    public sealed class MongoReplacementServer : IDisposable
    {
        private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
        private readonly Dictionary<string, List<BsonDocument>> m_Collections = new Dictionary<string, List<BsonDocument>>();
        private readonly TcpListener m_Listener;
        private int m_Connections, m_RequestIds;

        public int Port { get; }
        public string ConnectionString { get { return "mongodb://127.0.0.1:" + Port + "/"; } }

        public MongoReplacementServer(int port = 0, params string[] dataFolders)
        {
            foreach (string folder in dataFolders)
                foreach (string file in Directory.GetFiles(folder, "*.json"))
                    Collection(Path.GetFileNameWithoutExtension(file)).AddRange(
                        BsonSerializer.Deserialize<BsonArray>(File.ReadAllText(file)).Select(v => v.AsBsonDocument));
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        private List<BsonDocument> Collection(string ns)
        {
            if (!m_Collections.TryGetValue(ns, out List<BsonDocument> docs)) m_Collections[ns] = docs = new List<BsonDocument>();
            return docs;
        }

        public void Dispose() { m_Listener.Stop(); }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_Listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            int connectionId = Interlocked.Increment(ref m_Connections);
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        byte[] header = ReadExactly(stream, 16);
                        if (header == null) return;
                        int length = BitConverter.ToInt32(header, 0), requestId = BitConverter.ToInt32(header, 4), opCode = BitConverter.ToInt32(header, 12);
                        byte[] body = ReadExactly(stream, length - 16);
                        if (body == null) return;
                        byte[] reply = opCode == OpQuery ? ReplyToQuery(body, requestId, connectionId)
                            : opCode == OpMsg ? ReplyToMsg(body, requestId, connectionId) : null;
                        if (reply == null) return;
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException) { }
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }

        private static BsonDocument ReadDocument(byte[] data, ref int offset)
        {
            int size = BitConverter.ToInt32(data, offset);
            BsonDocument doc = BsonSerializer.Deserialize<BsonDocument>(new MemoryStream(data, offset, size));
            offset += size;
            return doc;
        }

        private static string ReadCString(byte[] data, ref int offset)
        {
            int end = Array.IndexOf(data, (byte)0, offset);
            string s = System.Text.Encoding.UTF8.GetString(data, offset, end - offset);
            offset = end + 1;
            return s;
        }

        // Legacy OP_QUERY: the first handshake, answered with OP_REPLY.
        private byte[] ReplyToQuery(byte[] body, int requestId, int connectionId)
        {
            int offset = 4;
            string fullName = ReadCString(body, ref offset);
            offset += 8;
            BsonDocument query = ReadDocument(body, ref offset);
            if (query.Contains("$query")) query = query["$query"].AsBsonDocument;
            BsonDocument result = Run(query, fullName.Split('.')[0], connectionId);
            var payload = new MemoryStream();
            var w = new BinaryWriter(payload);
            w.Write(0); w.Write(0L); w.Write(0); w.Write(1); w.Write(result.ToBson());
            return Frame(payload.ToArray(), requestId, OpReply);
        }

        // OP_MSG: a body section (kind 0) and document sequences (kind 1) that join it as arrays.
        private byte[] ReplyToMsg(byte[] body, int requestId, int connectionId)
        {
            uint flags = BitConverter.ToUInt32(body, 0);
            int end = body.Length - ((flags & 1) != 0 ? 4 : 0), offset = 4;
            BsonDocument command = null;
            var sequences = new List<(string, BsonArray)>();
            while (offset < end)
            {
                byte kind = body[offset++];
                if (kind == 0) { command = ReadDocument(body, ref offset); continue; }
                int sectionEnd = offset + BitConverter.ToInt32(body, offset);
                offset += 4;
                string id = ReadCString(body, ref offset);
                var docs = new BsonArray();
                while (offset < sectionEnd) docs.Add(ReadDocument(body, ref offset));
                sequences.Add((id, docs));
            }
            foreach ((string id, BsonArray docs) in sequences) command[id] = docs;
            BsonDocument result = Run(command, command.GetValue("$db", "admin").AsString, connectionId);
            if ((flags & 2) != 0) return new byte[0]; // moreToCome: no reply
            var payload = new MemoryStream();
            var w = new BinaryWriter(payload);
            w.Write(0u); w.Write((byte)0); w.Write(result.ToBson());
            return Frame(payload.ToArray(), requestId, OpMsg);
        }

        private byte[] Frame(byte[] payload, int responseTo, int opCode)
        {
            var message = new MemoryStream();
            var w = new BinaryWriter(message);
            w.Write(16 + payload.Length); w.Write(Interlocked.Increment(ref m_RequestIds)); w.Write(responseTo); w.Write(opCode);
            w.Write(payload);
            return message.ToArray();
        }

        private BsonDocument Run(BsonDocument command, string database, int connectionId)
        {
            string name = command.GetElement(0).Name;
            lock (m_Collections)
            {
                switch (name.ToLowerInvariant())
                {
                    case "hello":
                    case "ismaster":
                        return Hello(connectionId);
                    case "find":
                        return Find(command, database);
                    case "insert":
                        return Insert(command, database);
                    case "update":
                        return Update(command, database);
                    default:
                        return new BsonDocument { { "ok", 0.0 }, { "errmsg", "no such command: '" + name + "'" }, { "code", 59 }, { "codeName", "CommandNotFound" } };
                }
            }
        }

        // A standalone server with no sessions, no compression and no topologyVersion.
        private static BsonDocument Hello(int connectionId)
        {
            return new BsonDocument
            {
                { "helloOk", true }, { "ismaster", true }, { "isWritablePrimary", true },
                { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48000000 }, { "maxWriteBatchSize", 100000 },
                { "localTime", DateTime.UtcNow }, { "connectionId", connectionId },
                { "minWireVersion", 0 }, { "maxWireVersion", 21 }, { "readOnly", false }, { "ok", 1.0 }
            };
        }

        private BsonDocument Find(BsonDocument command, string database)
        {
            string ns = database + "." + command["find"].AsString;
            BsonDocument filter = command.GetValue("filter", new BsonDocument()).AsBsonDocument;
            int limit = Math.Abs(command.GetValue("limit", 0).ToInt32());
            IEnumerable<BsonDocument> found = Collection(ns).Where(d => Matches(d, filter));
            if (limit > 0) found = found.Take(limit);
            var batch = new BsonArray(found.Select(d => d.DeepClone()));
            return new BsonDocument
            {
                { "cursor", new BsonDocument { { "firstBatch", batch }, { "id", 0L }, { "ns", ns } } },
                { "ok", 1.0 }
            };
        }

        private BsonDocument Insert(BsonDocument command, string database)
        {
            List<BsonDocument> docs = Collection(database + "." + command["insert"].AsString);
            BsonArray added = command["documents"].AsBsonArray;
            foreach (BsonDocument doc in added.Select(v => v.AsBsonDocument.DeepClone().AsBsonDocument))
            {
                if (!doc.Contains("_id")) doc.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
                docs.Add(doc);
            }
            return new BsonDocument { { "n", added.Count }, { "ok", 1.0 } };
        }

        private BsonDocument Update(BsonDocument command, string database)
        {
            List<BsonDocument> docs = Collection(database + "." + command["update"].AsString);
            int matched = 0, modified = 0;
            foreach (BsonDocument update in command["updates"].AsBsonArray.Select(v => v.AsBsonDocument))
            {
                BsonDocument filter = update["q"].AsBsonDocument, change = update["u"].AsBsonDocument;
                if (change.Names.Any(n => n != "$set"))
                    return new BsonDocument { { "ok", 0.0 }, { "errmsg", "only $set updates are supported" }, { "code", 9 }, { "codeName", "FailedToParse" } };
                IEnumerable<BsonDocument> targets = docs.Where(d => Matches(d, filter));
                if (!update.GetValue("multi", false).ToBoolean()) targets = targets.Take(1);
                foreach (BsonDocument doc in targets.ToList())
                {
                    matched++;
                    bool changed = false;
                    foreach (BsonElement set in change["$set"].AsBsonDocument)
                    {
                        changed |= !doc.TryGetValue(set.Name, out BsonValue old) || old != set.Value;
                        doc[set.Name] = set.Value;
                    }
                    if (changed) modified++;
                }
            }
            return new BsonDocument { { "n", matched }, { "nModified", modified }, { "ok", 1.0 } };
        }

        // Field equalities ({field: value} or {field: {$eq: value}}), combined by $and or side by side.
        private static bool Matches(BsonDocument doc, BsonDocument filter)
        {
            foreach (BsonElement condition in filter)
            {
                if (condition.Name == "$and")
                {
                    if (!condition.Value.AsBsonArray.All(c => Matches(doc, c.AsBsonDocument))) return false;
                    continue;
                }
                BsonValue expected = condition.Value;
                if (expected is BsonDocument op && op.ElementCount == 1 && op.GetElement(0).Name == "$eq") expected = op[0];
                BsonValue actual = doc.TryGetValue(condition.Name, out BsonValue v) ? v : BsonNull.Value;
                if (actual != expected) return false;
            }
            return true;
        }
    }
}
