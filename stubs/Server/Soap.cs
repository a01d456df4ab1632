// Stand-in for the back end's SOAP services (TimeCardService.asmx, ClockService.asmx): SOAP 1.1, document/literal wrapped, http://tempuri.org/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Server
{
    public class AuthException : Exception { }

    /// <summary>The parameters of one call, found by name (or by position when the name is not known) and converted.</summary>
    public class Args
    {
        readonly List<XElement> _items;
        readonly string[] _names;
        readonly State _state;
        Caller _caller;

        public Args(State state, XElement op, string[] names)
        {
            _state = state; _items = op.Elements().ToList(); _names = names;
        }

        /// <summary>
        /// Parameters are matched here by local name, ignoring case and namespace. When no element
        /// has a parameter's name, the element at that parameter's position is used, provided its
        /// name is not one of the known parameter names. An ASP.NET ASMX service instead binds
        /// document/literal parameters by exact element name and namespace, so there a miscased or
        /// misnamed element leaves the parameter at its default value.
        /// </summary>
        XElement Find(int i)
        {
            var byName = _items.FirstOrDefault(e => string.Equals(e.Name.LocalName, _names[i], StringComparison.OrdinalIgnoreCase));
            if (byName != null) return byName;
            var byPos = i < _items.Count ? _items[i] : null;
            return byPos != null && !_names.Any(n => string.Equals(n, byPos.Name.LocalName, StringComparison.OrdinalIgnoreCase)) ? byPos : null;
        }

        static bool Nil(XElement e) => e == null || (string)e.Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")) == "true";
        public string S(int i) { var e = Find(i); return Nil(e) ? null : e.Value; }
        public int I(int i) => int.TryParse(S(i), out var v) ? v : 0;
        public bool B(int i) => S(i) == "true" || S(i) == "1";
        public DateTime? D(int i) => S(i) == null || S(i) == "" ? (DateTime?)null : XmlConvert.ToDateTime(S(i), XmlDateTimeSerializationMode.RoundtripKind);
        public Guid G(int i) => Guid.TryParse(S(i), out var g) ? g : Guid.Empty;
        public byte[] Bytes(int i) => string.IsNullOrEmpty(S(i)) ? null : Convert.FromBase64String(S(i));
        public int[] Ints(int i) { var e = Find(i); return Nil(e) ? new int[0] : e.Elements().Select(x => int.Parse(x.Value)).ToArray(); }
        public Guid[] Guids(int i) { var e = Find(i); return Nil(e) ? new Guid[0] : e.Elements().Select(x => Guid.Parse(x.Value)).ToArray(); }
        public T Xml<T>(int i) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(S(i)));

        /// <summary>The caller from the first three parameters ("user@company", password, user type).</summary>
        public Caller C => _caller ?? (_caller = _state.Authenticate(S(0), S(1), S(2)) ?? throw new AuthException());
        public Company Co => C.Company;
        /// <summary>The employee a call is about: the given id when the caller may act for it, else the caller's own.</summary>
        public int Emp(int i) { var id = I(i); if (id != 0 && !C.MayActFor(id)) throw new AuthException(); return id != 0 ? id : C.Employee?.Id ?? throw new AuthException(); }
    }

    /// <summary>A result with one out parameter.</summary>
    public class Out { public object Result; public string Name; public object Value; }

    public partial class Soap
    {
        const string Ns = "http://tempuri.org/";
        const string NotValid = "Not Valid Credntials";
        readonly State _s;
        readonly Dictionary<string, Tuple<string[], bool, Func<Args, object>>> _ops = new Dictionary<string, Tuple<string[], bool, Func<Args, object>>>(StringComparer.OrdinalIgnoreCase);

        public Soap(State state)
        {
            _s = state;
            RegisterClock();
            RegisterTimeCard();
        }

        const string Cred = "userName,password,userType";

        /// <summary>An operation whose result is a string: bad credentials answer "Not Valid Credntials" as the service does.</summary>
        void Str(string name, string parameters, Func<Args, object> f) => _ops[name] = Tuple.Create(parameters.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), true, f);
        /// <summary>An operation with another result type: bad credentials answer a SOAP fault.</summary>
        void Val(string name, string parameters, Func<Args, object> f) => _ops[name] = Tuple.Create(parameters.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), false, f);

        public string Handle(string service, string soapAction, string body, out int status)
        {
            status = 200;
            XElement op;
            try
            {
                var doc = XDocument.Parse(body);
                op = doc.Root.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
            }
            catch (Exception ex)
            {
                status = 400;
                return Fault("soap:Client", "Bad SOAP request: " + ex.Message);
            }
            var name = op.Name.LocalName;
            if (!_ops.TryGetValue(name, out var entry))
            {
                status = 500;
                return Fault("soap:Client", $"{service} has no operation {name}.");
            }
            object result;
            try
            {
                lock (_s.Lock) result = entry.Item3(new Args(_s, op, entry.Item1));
            }
            catch (AuthException)
            {
                if (entry.Item2) result = NotValid;
                else { status = 500; return Fault("soap:Client", NotValid); }
            }
            catch (Exception ex)
            {
                status = 500;
                return Fault("soap:Server", ex.Message);
            }
            var response = new XElement(XName.Get(name + "Response", Ns));
            var o = result as Out;
            if (o != null) result = o.Result;
            if (!(result is Void)) response.Add(new XElement(XName.Get(name + "Result", Ns), Content(result)));
            if (o != null) response.Add(new XElement(XName.Get(o.Name, Ns), Content(o.Value)));
            return Envelope(response);
        }

        /// <summary>No result element (a void operation).</summary>
        public sealed class Void { public static readonly Void Instance = new Void(); }

        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        static object Content(object v)
        {
            switch (v)
            {
                case null: return new XAttribute(Xsi + "nil", "true");
                case string s: return s;
                case bool b: return b ? "true" : "false";
                case DateTime d: return XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind);
                case byte[] bytes: return Convert.ToBase64String(bytes);
                case int[] ints: return ints.Select(n => new XElement(XName.Get("int", Ns), n)).ToArray();
                case int i: return i.ToString();
                case decimal m: return m.ToString(System.Globalization.CultureInfo.InvariantCulture);
                default:
                    // A complex type: its members as elements in the service namespace.
                    var doc = new XDocument();
                    using (var w = doc.CreateWriter()) new XmlSerializer(v.GetType(), Ns).Serialize(w, v);
                    return doc.Root.Nodes().ToArray();
            }
        }

        static string Envelope(XElement content)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            var env = new XElement(soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
                new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"),
                new XElement(soap + "Body", content));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + env.ToString(SaveOptions.DisableFormatting);
        }

        static string Fault(string code, string message)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            return Envelope(new XElement(soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", message), new XElement("detail")));
        }

        /// <summary>The ZalroTro.Presentation.Mobile model's XML, as its own Serialize() writes it.</summary>
        public static string X(object model)
        {
            var sw = new StringWriter();
            new XmlSerializer(model.GetType()).Serialize(sw, model);
            return sw.ToString();
        }
    }
}
