/*
 * Client-side copy of the game world, filled from the server through a GameProxy after logon.
 * InitializeClientWorld loads the world data, the logged-on user's gamer and first company, and
 * the region list. For admins it also loads the full gamer and company lists. The active gamer and
 * company live in nullable fields whose getters throw when unset, so ActiveCompanyIsValid or
 * HasActiveCompany must be checked before reading ActiveCompany.
 */
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.ClientLibrary;
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class ClientWorld : World
{
    private Gamer? _activeGamer;
    private Company? _activeCompany;

    /// <summary>
    /// Holds the local clock time until GetWorldDataFromServer replaces it with the server's game
    /// date.
    /// </summary>
    public DateTime GameTime { get; private set; } = DateTime.Now;
    public ClientWorld(ILogger logger) : base(string.Empty, logger) { }

    public override WorldStorage Storage { get; set; }

    public Gamer ActiveGamer
    {
        get
        {
            if (_activeGamer == null)
            {
                throw new NullReferenceException("Active gamer not set in " + GetType().Name + ".");
            }
            return _activeGamer;
        }
        set
        {
            _activeGamer = value;
        }
    }

    public Company ActiveCompany
    {
        get
        {
            if (_activeCompany == null)
            {
                throw new NullReferenceException("Active company not set in " + GetType().Name + ".");
            }
            return _activeCompany;
        }
        set
        {
            _activeCompany = value;
        }
    }

    public bool ActiveCompanyIsValid { get { return _activeCompany != null; } }
    public bool HasActiveCompany { get { return _activeCompany != null; } }

    public void InitializeClientWorld(GameProxy proxy)
    {
        // Without an active logon nothing is loaded, and all earlier data stays as it was.
        if (proxy.ActiveLogon)
        {
            GetWorldDataFromServer(proxy);
            GetMyGamerDataFromServer(proxy);
            GetMyCompanyDataFromServer(proxy);
            FillGamerList(proxy);
            FillRegionsList(proxy);
            FillCompanyList(proxy);
        }
    }

    public void RemoveActiveUserData()
    {
        // Only the company is cleared; ActiveGamer stays set.
        _activeCompany = null;
    }

    // Private functions
    private void GetWorldDataFromServer(GameProxy proxy)
    {
        RegionsManager.Regions.Clear();
        GeneralWorldData generalWorldData = proxy.GetWorldData(this);
        GameTime = generalWorldData.Date;
        Data.PriceOfRawMaterial = generalWorldData.PriceOfRawMaterial;
        Data.ProductsManager = new ProductTypeManager(generalWorldData.Products);
        Data.BaseSalary = generalWorldData.BaseSalary;

        foreach (Region region in generalWorldData.Regions)
        {
            RegionsManager.AddRegion(region);
        }
    }

    private void FillGamerList(GameProxy proxy)
    {
        // Gamer and company lists are loaded only for admins; for other users they keep their
        // previous contents.
        if (proxy.IsAdmin)
        {
            GamersManager.ClearGamers();
            List<User> users = proxy.GetUserList();
            foreach (User user in users)
            {
                GamersManager.AddUser(user);
            }
        }
    }

    private void GetMyGamerDataFromServer(GameProxy proxy)
    {
        User user = proxy.GetMyUserData();
        ActiveGamer = new Gamer(user);
    }

    private void GetMyCompanyDataFromServer(GameProxy proxy)
    {
        // Only the first company returned is used; if there is none, any active company set
        // earlier is kept.
        Company? myCompany = proxy.GetMyCompanies(this).FirstOrDefault();
        if (myCompany != null)
        {
            ActiveCompany = myCompany;
        }
    }

    private void FillRegionsList(GameProxy proxy)
    {
        // Clears the regions that GetWorldDataFromServer just added, so the final list is the one
        // from GetRegionsList.
        RegionsManager.ClearRegions();
        List<Region> regions = proxy.GetRegionsList(this);
        foreach (Region region in regions)
        {
            RegionsManager.AddRegion(region);
        }
    }

    private void FillCompanyList(GameProxy proxy)
    {
        if (proxy.IsAdmin)
        {
            CompaniesManager.ClearCompanies();
            List<Company> companies = proxy.GetCompaniesList(this);
            foreach (Company company in companies)
            {
                CompaniesManager.AddCompany(company);
            }
        }
    }
}
