/*
 * Holds one client session with the server: the constructor opens a gRPC channel for the address
 * and a technical-control client on it, and Logon stores the access token and right that later
 * calls send or check. A token of zero means no logon, so every method calling CheckAccess or
 * CheckAdminAccess throws UnauthorizedAccessException until Logon has stored a nonzero token. Ping
 * and WriteLog send no token and work without a logon. Derived proxies reuse the channel and both
 * check methods.
 */
using Melretec.ch.Firma.gRPCContract.Proto;
using Grpc.Net.Client;

namespace Melretec.ch.Firma.ClientLibrary.Proxies
{
    public class Proxy
    {
        protected ulong AccessToken { get; set; }
        public string ServerAddress { get; private set; }
        protected GrpcChannel GrpcChannel { get; }
        public string UserId { get; private set; } = string.Empty;

        private TechnicalControl.TechnicalControlClient TechnicalControl { get; }

        /// <summary>
        /// Zero is the only value treated as logged off; Logout resets the token to it.
        /// </summary>
        public bool ActiveLogon => AccessToken != 0;

        public bool IsAdmin => AccessRight == AccessRight.Admin;

        private AccessRight AccessRight { get; set; }

        public Proxy(string serverAddress)
        {
            ServerAddress = serverAddress;
            GrpcChannel = GrpcChannel.ForAddress(ServerAddress);
            TechnicalControl = new TechnicalControl.TechnicalControlClient(GrpcChannel);
        }

        public PingReply Ping(string name)
        {
            var request = new PingRequest
            {
                Name = name
            };
            return TechnicalControl.Ping(request);
        }

        public void Logon(string userId, string password)
        {
            // UserId is set before the call, so it keeps the new id even if Logon throws and the
            // token stays unchanged.
            UserId = userId;
            // Only the key derived from user id and password is sent, not the password itself.
            var key = User.CreatePasswordHashKey(UserId, password);
            var input = new LogonInput
            {
                AccountanceName = UserId,
                PasswordHashKey = key
            };
            var logonReturn = TechnicalControl.Logon(input);
            AccessToken = logonReturn.AccessToken;
            AccessRight = logonReturn.AccessRight;
        }

        public void Logout()
        {
            UserId = string.Empty;
            // With no token there is nothing to end on the server, so only UserId is cleared.
            if (AccessToken == 0)
                return;
            var input = new AccessTokenInput { AccessToken = AccessToken };
            TechnicalControl.Logout(input);
            // The token is reset only after the server call returns, so if Logout throws the
            // session still counts as active.
            AccessToken = 0;
        }

        public User GetUser(string userId)
        {
            CheckAccess();
            var input = new GetUserInput
            {
                UserId = userId,
                AccessToken = AccessToken
            };
            var myUserReturn = TechnicalControl.GetUser(input);
            return myUserReturn.User;
        }

        public User GetMyUserData()
        {
            CheckAccess();
            var input = new AccessTokenInput
            {
                AccessToken = AccessToken
            };
            var myUserReturn = TechnicalControl.GetMyUserData(input);
            return myUserReturn.User;
        }

        public List<User> GetUserList()
        {
            CheckAdminAccess();
            var input = new AccessTokenInput
            {
                AccessToken = AccessToken
            };
            var userReturns = TechnicalControl.GetUserList(input);
            var usersList = new List<User>();
            // Copies the reply's repeated field into a new List for the caller.
            foreach (var user in userReturns.Users)
            {
                usersList.Add(user);
            }
            return usersList;
        }

        public void AddUser(User newUser)
        {
            CheckAccess();
            var input = new UserInput
            {
                AccessToken = AccessToken,
                User = newUser
            };
            TechnicalControl.AddUser(input);
        }

        public void DeleteUser(string userId)
        {
            CheckAccess();
            var input = new GetUserInput
            {
                AccessToken = AccessToken,
                UserId = userId
            };
            TechnicalControl.DeleteUser(input);
        }

        public void WriteLog(string message)
        {
            var input = new WriteTraceInput { TraceLevel = TraceLevel.Info, TraceMessage = message };
            TechnicalControl.WriteTrace(input);
        }

        protected void CheckAccess()
        {
            if (AccessToken == 0)
                throw new UnauthorizedAccessException("No active logon.");
        }

        protected void CheckAdminAccess()
        {
            // Tests the token before the right, so a missing logon is reported as such even if
            // AccessRight still holds a value from an earlier logon.
            if (AccessToken == 0)
                throw new UnauthorizedAccessException("No active logon.");
            if (AccessRight != AccessRight.Admin)
                throw new UnauthorizedAccessException("No admin access.");
        }
    }
}
