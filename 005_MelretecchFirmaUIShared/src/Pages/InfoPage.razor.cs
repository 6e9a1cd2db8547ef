/*
 * Shows the UI kind, platform, configured game server address and the version that server reports.
 * OnInitialized reads the address from the injected settings and pings the server once,
 * synchronously. It stores either the reported version or an error text in GameServerVersion, and
 * the render tree prints these values. Nothing pings again later, so the version shown is the one
 * from first initialization.
 */
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.UI.Shared.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;

namespace Melretec.ch.Firma.UI.Shared.Pages
{
    [Route("/info")]
    public class InfoPage : ComponentBase
    {
        [Inject]
        public required IUserInterfaceData UserInterfaceData { get; set; }
        [Inject]
        public required IUserInterfaceSettings UserInterfaceSettings { get; set; }
        protected string KindOfUI => UserInterfaceData.KindOfUI;
        protected string Platform => UserInterfaceData.PlatformVersion;

        protected string ServerAdresse { get; set; } = string.Empty;
        protected string GameServerVersion { get; set; } = string.Empty;

        protected override void OnInitialized()
        {
            // The address is copied before the ping so the page shows exactly the address that was
            // tried, even when the ping fails.
            ServerAdresse = UserInterfaceSettings.ServerAddress;
            DoPing(ServerAdresse);
        }
        private void DoPing(string serverAddress)
        {
            // Null, empty or whitespace-only addresses skip the server call and show an
            // explanatory text in place of the version.
            if (string.IsNullOrWhiteSpace(serverAddress))
            {
                GameServerVersion = "Server address is empty.";
                return;
            }

            try
            {
                var proxy = new Proxy(serverAddress);
                // The ping names the caller as "UI - " plus KindOfUI. Any exception from creating
                // the proxy or pinging becomes a displayed message and does not break the page.
                var response = proxy.Ping($"UI - {KindOfUI}");
                GameServerVersion = response.ServerVersion;
            }
            catch (Exception ex)
            {
                GameServerVersion = $"Ping Error: {ex.Message}";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Firma - Info")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.AddMarkupContent(4, "<h1>Info</h1>\r\n\r\n");
            builder.OpenElement(11, "p");
            builder.AddContent(12, $"Kind of UI: {KindOfUI}, platform: {Platform}");
            builder.CloseElement();
            builder.OpenElement(5, "p");
            builder.AddContent(13, "Game server address: " + ServerAdresse);
            builder.CloseElement();
            builder.OpenElement(6, "p");
            builder.AddContent(7, "Game server version: ");
            builder.OpenElement(8, "em");
            builder.AddContent(9, GameServerVersion);
            builder.CloseElement();
            builder.AddContent(10, ".");
            builder.CloseElement();
        }
    }
}
