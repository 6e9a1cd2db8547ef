/*
 * gRPC handlers for world and company data. Each handler first checks the access token through
 * AccessTokenManager, using GetGamer for any logged-on player and GetAdmin where administrator
 * rights are needed. It then reads or changes the World and converts the result with ToGrpc.
 * Exceptions are left to GameErrorInterceptor, which turns them into status codes.
 */
using Grpc.Core;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.GameServer.Services;

/// <summary>
/// The game data on the world's managers.
/// </summary>
public class GameControlService(World world, AccessTokenManager tokens, ILogger logger) : GameControl.GameControlBase
{
    /// <summary>
    /// One empty status instance, shared by every successful reply.
    /// </summary>
    private static readonly ReturnStatus OK = new();

    public override Task<GetWorldDataReturn> GetWorldData(AccessTokenInput request, ServerCallContext context)
    {
        // Called only to check the token; the returned gamer is not used.
        tokens.GetGamer(request.AccessToken);
        WorldData data = world.Data;
        GetWorldDataReturn result = new()
        {
            GameTime = data.TimerData.GetGameTime().ToGrpcDateTime(),
            RawMaterialPrice = (double)data.PriceOfRawMaterial,
            BaseSalary = (double)data.BaseSalary,
            BaseTransportationCosts = (double)data.BaseTransportationCosts
        };
        // Products and regions are converted one by one into the reply's repeated fields.
        result.ProductTypes.Add(data.ProductsManager.Products.Select(p => p.ToGrpc()));
        result.Regions.Add(world.RegionsManager.Regions.Select(r => r.ToGrpc()));
        return Task.FromResult(result);
    }

    public override Task<RegionListReturn> GetRegionsList(AccessTokenInput request, ServerCallContext context)
    {
        tokens.GetGamer(request.AccessToken);
        RegionListReturn result = new();
        result.Regions.Add(world.RegionsManager.Regions.Select(r => r.ToGrpc()));
        return Task.FromResult(result);
    }

    public override Task<CompanyListReturn> GetCompaniesList(AccessTokenInput request, ServerCallContext context)
    {
        tokens.GetGamer(request.AccessToken);
        // The list is fetched outside the lock and converted inside it by ToList.
        return Task.FromResult(ToList(world.CompaniesManager.GetCompanyList()));
    }

    public override Task<CompanyListReturn> GetMyCompanies(AccessTokenInput request, ServerCallContext context)
    {
        Gamer gamer = tokens.GetGamer(request.AccessToken);
        // The user id comes from the token, not from the request.
        return Task.FromResult(ToList(world.CompaniesManager.GetCompaniesOfUser(gamer.Id)));
    }

    public override Task<GetCompanyReturn> GetCompany(GetCompanyInput request, ServerCallContext context)
    {
        tokens.GetAdmin(request.AccessToken);
        // Locked as in ToList, so the company does not change while it is converted.
        lock (world.CompaniesManager)
        {
            return Task.FromResult(new GetCompanyReturn { Company = world.CompaniesManager.GetCompany(request.CompanyId).ToGrpc() });
        }
    }

    public override Task<ReturnStatus> AddCompany(AddCompanyInput request, ServerCallContext context)
    {
        Gamer gamer = tokens.GetAdmin(request.AccessToken);
        // The company is built from the request and verified against the world with the caller's
        // id; if verification throws, it is never added to the manager.
        Company company = new(request.Company, world);
        company.VerifyCompanyData(world, gamer.Id);
        world.CompaniesManager.AddCompany(company);
        return Task.FromResult(OK);
    }

    public override Task<ReturnStatus> RemoveCompany(RemoveCompanyInput request, ServerCallContext context)
    {
        tokens.GetAdmin(request.AccessToken);
        world.CompaniesManager.RemoveCompany(request.CompanyId);
        return Task.FromResult(OK);
    }

    public override Task<ReturnStatus> SetCompanyData(SetCompanyInput request, ServerCallContext context)
    {
        tokens.GetGamer(request.AccessToken);
        // Any logged-on player's token is accepted here, and the request's company is passed to
        // the manager as a whole.
        world.CompaniesManager.SetCompanyData(new Company(request.Company, world));
        logger.WriteLog(ILogger.LoggingLevel.Debug, $"Data of company {request.Company.Id} set.");
        return Task.FromResult(OK);
    }

    /// <summary>
    /// The companies are copied under the manager's lock, so no day passes while they are read.
    /// </summary>
    private CompanyListReturn ToList(List<Company> companies)
    {
        CompanyListReturn result = new();
        lock (world.CompaniesManager)
        {
            result.Companies.Add(companies.Select(c => c.ToGrpc()));
        }
        return result;
    }
}
