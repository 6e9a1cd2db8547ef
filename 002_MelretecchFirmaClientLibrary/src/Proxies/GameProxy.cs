/*
 * Turns game-control gRPC calls into blocking methods that return the client library's game types.
 * Each method first checks the logon state held by the Proxy base class, so Logon must succeed
 * before any call here. Adding, removing and fetching a single company also need the Admin access
 * right. The stored access token goes into every request, and proto messages in each reply are
 * wrapped in Company, Region or ProductType objects bound to the World the caller passes in.
 */
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.ClientLibrary.Proxies
{
    public class GameProxy : Proxy, IGameProxy
    {
        private GameControl.GameControlClient GameControl { get; }

        public GameProxy(string serverAddress) : base(serverAddress)
        {
            // Reuses the channel the base constructor opened for serverAddress, so the technical
            // and the game client talk to the same server.
            GameControl = new GameControl.GameControlClient(GrpcChannel);
        }

        public DateTime GetGameTime()
        {
            CheckAccess();
            var input = new AccessTokenInput { AccessToken = AccessToken };
            // Uses the full world-data call and keeps only its game time.
            return GameControl.GetWorldData(input).GameTime.ToDateTime();
        }

        public GeneralWorldData GetWorldData(World world)
        {
            CheckAccess();
            var input = new AccessTokenInput { AccessToken = AccessToken };
            var wdReturn = GameControl.GetWorldData(input);
            var data = new GeneralWorldData
            {
                Date = wdReturn.GameTime.ToDateTime(),
                PriceOfRawMaterial = (decimal)wdReturn.RawMaterialPrice,
                BaseSalary = (decimal)wdReturn.BaseSalary,
                BaseTransportationCosts = (decimal)wdReturn.BaseTransportationCosts,
                Products = []
            };
            // Each proto product type and region from the same reply is wrapped in turn, in the
            // order the server sent them.
            foreach (var item in wdReturn.ProductTypes)
                data.Products.Add(new ProductType(item));
            foreach (var item in wdReturn.Regions)
                data.Regions.Add(new Region(item, string.Empty, world));
            return data;
        }

        public List<Region> GetRegionsList(World world)
        {
            CheckAccess();
            var input = new AccessTokenInput { AccessToken = AccessToken };
            var wrReturn = GameControl.GetRegionsList(input);
            var list = new List<Region>();
            // Regions are built as in GetWorldData, with string.Empty as the second argument and
            // the caller's world.
            foreach (var item in wrReturn.Regions)
                list.Add(new Region(item, string.Empty, world));
            return list;
        }

        public List<Company> GetCompaniesList(World world)
        {
            CheckAccess();
            var input = new AccessTokenInput { AccessToken = AccessToken };
            var cReturn = GameControl.GetCompaniesList(input);
            var list = new List<Company>();
            foreach (var item in cReturn.Companies)
                list.Add(new Company(item, world));
            return list;
        }

        public List<Company> GetMyCompanies(World world)
        {
            CheckAccess();
            var input = new AccessTokenInput { AccessToken = AccessToken };
            // The request carries only the token, so the server chooses the companies from it.
            var cReturn = GameControl.GetMyCompanies(input);
            var list = new List<Company>();
            foreach (var item in cReturn.Companies)
                list.Add(new Company(item, world));
            return list;
        }

        public void AddCompany(Company newCompany)
        {
            // Requires the Admin right; without a logon, or with a lower right,
            // UnauthorizedAccessException is thrown before any request is sent.
            CheckAdminAccess();
            var input = new AddCompanyInput
            {
                AccessToken = AccessToken,
                Company = newCompany.ToGrpc()
            };
            GameControl.AddCompany(input);
        }

        public void RemoveCompany(ulong companyId)
        {
            CheckAdminAccess();
            var input = new RemoveCompanyInput
            {
                AccessToken = AccessToken,
                CompanyId = companyId
            };
            GameControl.RemoveCompany(input);
        }

        public void SetCompanyData(Company company)
        {
            // Needs only an active logon, not the Admin right that AddCompany and RemoveCompany
            // demand.
            CheckAccess();
            var input = new SetCompanyInput
            {
                AccessToken = AccessToken,
                Company = company.ToGrpc()
            };
            GameControl.SetCompanyData(input);
        }

        public Company GetCompany(ulong companyId, World world)
        {
            // Reading one company by id requires the Admin right, while the list methods above
            // need only a logon.
            CheckAdminAccess();
            var input = new GetCompanyInput()
            {
                AccessToken = AccessToken,
                CompanyId = companyId
            };
            var gReturn = GameControl.GetCompany(input);
            return new Company(gReturn.Company, world);
        }
    }
}
