// Stand-in for the app's back end (TimeCardService/ClockService SOAP and the MobileApp REST API), on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ZalroTro.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: mono Server.exe <port> [seed.json]");
                return 2;
            }
            var seedPath = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            var state = State.Load(seedPath);
            state.Outbox = Path.Combine(Path.GetTempPath(), $"zalrotro-outbox-{port}.txt");
            File.WriteAllText(state.Outbox, "");
            var soap = new Soap(state);
            var rest = new Rest(state);
            var weather = new Weather(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "weather.json"));
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"Server listening on http://127.0.0.1:{port}/ (seed {seedPath}); two-factor codes are sent to {state.Outbox}");
            while (listener.IsListening)
            {
                var ctx = listener.GetContext();
                Task.Run(() => Serve(ctx, soap, rest, weather));
            }
            return 0;
        }

        static void Serve(HttpListenerContext ctx, Soap soap, Rest rest, Weather weather)
        {
            var req = ctx.Request;
            var res = ctx.Response;
            int status = 200;
            string body, contentType;
            try
            {
                string input;
                using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                    input = reader.ReadToEnd();
                var path = req.Url.AbsolutePath;
                var last = path.Substring(path.LastIndexOf('/') + 1);
                if (path.StartsWith("/weather/", StringComparison.OrdinalIgnoreCase))
                {
                    contentType = "application/geo+json";
                    body = weather.Handle(path.Substring(9), req.Url.GetLeftPart(UriPartial.Authority), out status);
                }
                else if (path.StartsWith("/maps/"))
                {
                    contentType = "application/json; charset=utf-8";
                    body = Places.Handle(path, req.QueryString, out status);
                }
                else if (last.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase))
                {
                    contentType = "text/xml; charset=utf-8";
                    body = soap.Handle(last.Substring(0, last.Length - 5), req.Headers["SOAPAction"], input, out status);
                }
                else if (path.IndexOf("/api/", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    contentType = "application/json; charset=utf-8";
                    body = rest.Handle(req.HttpMethod, last, req.QueryString, req.Headers["Authorization"], input, out status);
                }
                else
                {
                    status = 404;
                    contentType = "text/plain";
                    body = "Not found";
                }
            }
            catch (Exception ex)
            {
                status = 500;
                contentType = "text/plain";
                body = ex.ToString();
            }
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {req.HttpMethod} {req.Url.PathAndQuery} -> {status}");
            try
            {
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                res.StatusCode = status;
                res.ContentType = contentType;
                res.Headers["Date"] = DateTime.UtcNow.ToString("r");
                res.ContentLength64 = bytes.Length;
                res.OutputStream.Write(bytes, 0, bytes.Length);
                res.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
        }
    }
}
