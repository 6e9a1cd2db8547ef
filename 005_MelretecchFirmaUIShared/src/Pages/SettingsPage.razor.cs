/*
 * Settings page at /settings that renders a title and any error text; while not connected it shows
 * only a connection control, and once connected a welcome text.
 */
using Melretec.ch.Firma.UI.Shared.Controls;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Melretec.ch.Firma.UI.Shared.Pages;

[Route("/settings")]
public class SettingsPage : ConnectedPage
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Firma - Einstellungen")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n");
        builder.AddMarkupContent(4, "<h1>Einstellungen</h1>");
        if (Error)
        {
            builder.OpenElement(5, "p");
            builder.AddAttribute(6, "class", "alert alert-warning");
            builder.AddContent(7, ErrorText);
            builder.CloseElement();
        }
        if (!ConnectionIsOk)
        {
            builder.OpenComponent<ConnectionControl>(8);
            // Keeps the rendered control instance in ConnectionControl; the return below skips the
            // welcome text while the connection is down.
            builder.AddComponentReferenceCapture(9, value => ConnectionControl = (ConnectionControl)value);
            builder.CloseComponent();
            return;
        }
        builder.AddMarkupContent(10, "<div><p>Willkommen zur Einstellingsseite von <b>Firma</b>.</p></div>");
    }
}
