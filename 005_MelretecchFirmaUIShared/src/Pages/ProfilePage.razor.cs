/*
 * Profile page at /profile that logs the user out or navigates to the pages for adding or removing
 * a gamer. Logout tells the proxy, clears the active user data, resets Initialized and stops the
 * session watchdog.
 */
using Melretec.ch.Firma.UI.Shared.Controls;
using Melretec.ch.Firma.UI.Shared.Services;
using Microsoft.AspNetCore.Components;

namespace Melretec.ch.Firma.UI.Shared.Pages
{
    [Route("/profile")]
    public partial class ProfilePage : ConnectedPage
    {
        [Inject] public required ISessionService SessionService { get; set; }
        [Inject] public required NavigationManager NavigationManager { get; set; }
        public void Logout()
        {
            UiData.Proxy.Logout();
            World.RemoveActiveUserData();
            Initialized = false;
            SessionService.StopWatchdog();
            // The re-render request is skipped when BaseData.Testing is set.
            if (!BaseLibrary.BaseData.Testing)
                StateHasChanged();
        }
        public void NewGamer()
        {
            NavigationManager.NavigateTo("/newgamer");
        }
        public void RemoveGamer()
        {
            NavigationManager.NavigateTo("/removegamer");
        }
    }
}
