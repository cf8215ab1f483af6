// The game server stand-in: hosts, in the calling process on 127.0.0.1 only, the REST API (Rest*.cs),
// the gate websocket (/gate) and the game websocket (/game), all over one in-memory ServerState.
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public class Server
    {
        WebApplication app;

        public int Port { get; private set; }

        /// <summary>The api-url query: the client's NetUrl.BASEURL at start; its reply points at http://127.0.0.1:Port/V1.</summary>
        public string ApiUrl => "http://127.0.0.1:" + Port + "/V1/game/apiUrl";

        public ServerState State { get; private set; }

        /// <summary>Starts Kestrel on 127.0.0.1:port (0 picks a free port) and returns once it listens.</summary>
        public static Server Start(int port = 0)
        {
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            Server server = new Server { app = builder.Build(), State = new ServerState() };
            WebApplication app = server.app;
            app.UseWebSockets();
            // The client sends PUT and DELETE as a form POST carrying the verb in _method.
            app.UseHttpMethodOverride(new HttpMethodOverrideOptions { FormFieldName = "_method" });
            app.UseRouting();
            app.Map("/gate", ctx => Socket(ctx, ws => GateSocket.Serve(ws, server.State)));
            app.Map("/game", ctx => Socket(ctx, ws => GameSocket.Serve(ws, server.State)));
            new Rest(app, server.State);
            app.StartAsync().GetAwaiter().GetResult();
            server.Port = server.State.Port = new Uri(app.Urls.First()).Port;
            return server;
        }

        static async Task Socket(HttpContext ctx, Func<WebSocket, Task> serve)
        {
            if (!ctx.WebSockets.IsWebSocketRequest)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            using (WebSocket ws = await ctx.WebSockets.AcceptWebSocketAsync())
            {
                await serve(ws);
            }
        }

        public void Stop()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }
    }
}
