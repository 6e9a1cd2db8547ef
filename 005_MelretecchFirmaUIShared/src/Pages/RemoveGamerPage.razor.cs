/*
 * Page at /removegamer that lists all users from the server except the logged-on account, each
 * with a button that deletes the user and the companies they own. Loading and removal errors set
 * Error and ErrorText, which the render tree shows above the table. Removal deletes the user on
 * the server first, then drops it from the local list, then removes each owned company on the
 * server and from the world's company manager. Abort and the parameterless Remove only navigate
 * back to the profile page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.UI.Shared.Pages;

[Route("/removegamer")]
public class RemoveGamerPage : ConnectedPage
{
    [Inject]
    public required NavigationManager NavigationManager { get; set; }
    public List<User> Users { get; set; } = new List<User>();
    /// <summary>
    /// Runs synchronously and always returns a completed task; a failed load leaves Users as it was
    /// and reports the error.
    /// </summary>
    protected override Task OnInitializedAsync()
    {
        try
        {
            Users = Proxy.GetUserList();
            RemoveMyOwnAccountFromList();
        }
        catch (Exception ex)
        {
            Logger.WriteLog(ILogger.LoggingLevel.Error, $"Fehler beim Laden der Spielerlist: {ex.Message}");
            Error = true;
            ErrorText = $"Fehler beim Laden der Spielerliste: {ex.Message}";
        }
        return Task.CompletedTask;
    }

    public void Remove(User user)
    {
        try
        {
            // The server delete comes first, so if it throws, the list and companies stay
            // untouched; if a later company removal throws, the user is already gone and the error
            // is shown.
            Proxy.DeleteUser(user.Id);
            Users.Remove(user);
            RemoveOwnedCompanies(user.Id);
        }
        catch (Exception ex)
        {
            Error = true;
            ErrorText = $"Fehler beim Entfernen des Spielers: {ex.Message}";
        }
    }

    public void Remove()
    {
        NavigateBack();
    }

    public void Abort()
    {
        NavigateBack();
    }

    /// <summary>
    /// OnInitializedAsync finishes synchronously, so Wait returns at once and the list can be
    /// reloaded from synchronous code.
    /// </summary>
    public void InitializePage()
    {
        // Initialize the page
        OnInitializedAsync().Wait();
    }

    private void RemoveOwnedCompanies(string userId)
    {
        // Remove all companies owned by the user
        var companies = World.CompaniesManager.GetCompaniesOfUser(userId);
        // Each company is removed on the server before the local manager, so a server failure
        // leaves that company in the local list.
        foreach(Melretec.ch.Firma.Game.Companies.Company company in companies)
        {
            Proxy.RemoveCompany(company.Id);
            World.CompaniesManager.RemoveCompany(company.Id);
        }
    }

    private void NavigateBack()
    {
        // forceLoad false navigates inside the running app instead of reloading the page from the
        // server.
        NavigationManager.NavigateTo("/profile", forceLoad:false);
    }

    private void RemoveMyOwnAccountFromList()
    {
        string myUserId = Proxy.UserId;
        // With no user id nothing is filtered, and the own account stays listed.
        if (!string.IsNullOrEmpty(myUserId))
        {
            Users.RemoveAll(u => u.Id == myUserId);
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per source position; inside the loop each row reuses 13 to 24, as
    /// the renderer's diffing expects.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Firma - Spieler entfernen")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n");
        builder.AddMarkupContent(4, "<h1>Spieler entfernen</h1>");
        if (Error)
        {
            builder.OpenElement(5, "p");
            builder.AddAttribute(6, "class", "alert alert-warning");
            builder.AddContent(7, ErrorText);
            builder.CloseElement();
        }
        builder.OpenElement(8, "div");
        // A null or empty list shows the "no users" note instead of the table.
        if (Users != null && Users.Any())
        {
            builder.OpenElement(9, "table");
            builder.AddAttribute(10, "class", "table");
            builder.AddMarkupContent(11, "<thead><tr><th>Kontoname</th>\r\n                    <th>Name</th>\r\n                    <th>Aktion</th></tr></thead>\r\n            ");
            builder.OpenElement(12, "tbody");
            foreach (User user in Users)
            {
                builder.OpenElement(13, "tr");
                builder.OpenElement(14, "td");
                builder.AddContent(15, user.Id);
                builder.CloseElement();
                builder.AddMarkupContent(16, "\r\n                        ");
                builder.OpenElement(17, "td");
                builder.AddContent(18, user.Name);
                builder.CloseElement();
                builder.AddMarkupContent(19, "\r\n                        ");
                builder.OpenElement(20, "td");
                builder.OpenElement(21, "button");
                builder.AddAttribute(22, "class", "btn btn-danger");
                // The lambda captures this iteration's user, so each button removes the row it
                // belongs to.
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Remove(user)));
                builder.AddContent(24, "Entfernen");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(25, "<p>Keine Benutzer gefunden.</p>");
        }
        builder.AddMarkupContent(26, "<p></p>\r\n    ");
        builder.OpenElement(27, "button");
        builder.AddAttribute(28, "class", "btn btn-primary");
        builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Abort));
        builder.AddContent(30, "Abbrechen");
        builder.CloseElement();
        builder.CloseElement();
    }
}
