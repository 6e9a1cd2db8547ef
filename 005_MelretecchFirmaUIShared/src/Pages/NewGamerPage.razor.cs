/*
 * Backs a Blazor form that registers a new player account together with that player's first
 * company. On initialization it loads the world's regions and preselects the first one. Save
 * validates in a fixed order and stops at the first failure, setting Error and ErrorText. If
 * validation passes, it builds a User and a Company from the bound properties and hands both to
 * GamerCompanyCreator, then navigates to the profile page. A failure during creation is logged and
 * shown, and a failure while loading regions is shown, so neither leaves the page.
 */
using Melretec.ch.Firma.gRPCContract.Proto;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.UI.Shared.Library;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace Melretec.ch.Firma.UI.Shared.Pages;

[Route("/newgamer")]
public partial class NewGamerPage : ConnectedPage
{
    #region Properties
    // Properties for binding in the form
    public string AccountName { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string PasswordRepeat { get; set; } = string.Empty;
    public string Nickname { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public bool NewUserIsAdmin { get; set; } = false;
    public string CompanyName { get; set; } = string.Empty;
    public List<Region> Regions { get; set; } = new();
    /// <summary>
    /// Holds a region name rather than a Region object, and CompanyIsValid checks it against the
    /// names in Regions.
    /// </summary>
    public string SelectedRegionName { get; set; } = string.Empty;
    
    [Inject]
    public required NavigationManager NavigationManager { get; set; }
    #endregion

    #region Event Callbacks
    public void Abort()
    {
        NavigateBack();
    }

    public void Save()
    {
        if (DataIsValid())
        {
            try
            {
                var gamerCreator = new GamerCompanyCreator(World!, UserInterfaceSettings!, Logger!);
                // The User and Company are built before the call, so an exception from either
                // builder or from the creator reaches the catch below, and the user stays on the
                // form.
                gamerCreator.CreateNewGamerAndCompany(Proxy!, CreateNewUser(), CreateNewCompany());
                // Navigation happens only when creation did not throw.
                NavigateBack();
            }
            catch (Exception ex)
            {
                Logger!.WriteLog(BaseLibrary.Loggers.ILogger.LoggingLevel.Error, "Fehler beim Anlegen des Spielers: " + ex.Message);
                Error = true;
                ErrorText = "Fehler beim Anlegen des Spielers: " + ex.Message;
            }
        }
    }
    #endregion

    #region Blazor-Lifecycle

    protected override void OnInitialized()
    {
        InitializeRegionData();
    }

    /// <summary>
    /// Initialize all region data.
    /// </summary>
    public void InitializeRegionData()
    {
        try
        {
            // A null World or RegionsManager throws here and is reported through ErrorText instead
            // of breaking the page.
            Regions = World!.RegionsManager.Regions;
            SetDefaultRegion();
        }
        catch (Exception ex)
        {
            Error = true;
            ErrorText = "Fehler beim Laden der Regionen: " + ex.Message;
        }
    }

    #endregion

    #region Private Methods

    private User CreateNewUser()
    {
        // AccountName becomes the user Id, and CreateNewCompany uses the same value as the
        // company's owner.
        return new User
        {
            Id = AccountName,
            Password = Password,
            Name = Nickname,
            Email = Email,
            AccessRight = GetAccessRight()
        };
    }

    private Company CreateNewCompany()
    {
        return new Company(CompanyName, SelectedRegionName, AccountName, World!)
        {
            Data = new CompanyData(World!)
        };
    }

    private void SetDefaultRegion()
    {
        if (Regions.Count > 0)
        {
            SelectedRegionName = Regions[0].Name;
        }
        else
        {
            // With no regions, saving is still blocked later because SelectedRegionName stays empty.
            Error = true;
            ErrorText = "Keine Regionen verfügbar.";
        }
    }

    private AccessRight GetAccessRight()
    {
        return NewUserIsAdmin ? AccessRight.Admin : AccessRight.User;
    }

    private bool DataIsValid()
    {
        // Clearing Error first keeps an earlier failure from persisting. Only the first failing
        // check is reported: an empty account name together with mismatched passwords shows just
        // the account name message.
        Error = false;
        if (string.IsNullOrEmpty(AccountName))
        {
            Error = true;
            ErrorText = "Bitte Benutzername angeben.";
            return false;
        }
        if (string.IsNullOrEmpty(Password))
        {
            Error = true;
            ErrorText = "Bitte Passwort angeben.";
            return false;
        }
        // This comparison is ordinal and case-sensitive, so "Abc" and "abc" do not match.
        if (Password != PasswordRepeat)
        {
            Error = true;
            ErrorText = "Passwörter stimmen nicht überein.";
            return false;
        }
        if (!EmailAddressIsValid())
        {
            Error = true;
            ErrorText = "Email-Adresse ist nicht gültig.";
            return false;
        }
        // The company checks run only after all the user fields have passed.
        return CompanyIsValid();
    }

    private bool CompanyIsValid()
    {
        if (string.IsNullOrEmpty(CompanyName))
        {
            Error = true;
            ErrorText = "Bitte Firmennamen angeben.";
            return false;
        }
        if (SelectedRegionName == string.Empty)
        {
            Error = true;
            ErrorText = "Bitte Region auswählen.";
            return false;
        }
        // Company names are compared without regard to case, so "Acme" collides with an existing
        // "ACME".
        if (World!.CompaniesManager.GetCompanyList().Any(c => c.Name.Equals(CompanyName, StringComparison.OrdinalIgnoreCase)))
        {
            Error = true;
            ErrorText = "Eine Firma mit diesem Namen existiert bereits.";
            return false;
        }
        // The select posts region names, so the selected name must match one of the loaded
        // regions.
        if (Regions.All(r => r.Name != SelectedRegionName))
        {
            Error = true;
            ErrorText = "Die ausgewählte Region ist ungültig.";
            return false;
        }
        return true;
    }

    private bool EmailAddressIsValid()
    {
        // Email is optional, so an empty value counts as valid.
        if (string.IsNullOrEmpty(Email))
            return true;
        try
        {
            var addr = new MailAddress(Email);
            return addr.Address == Email;
        }
        catch
        {
            return false;
        }
    }

    private void NavigateBack()
    {
        // Both Abort and a successful Save return to /profile.
        NavigationManager.NavigateTo("/profile");
    }

#endregion
}
