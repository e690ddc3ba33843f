// Stand-in for the SQL Server membership and role database: a membership provider and a role
// provider keeping users (name, email, password hash) and user-role pairs in two tables of the
// SQLite file named by the connection string "connectionStringName", created on first use. What
// the project calls does real work; every other member throws NotSupportedException.
namespace Store.Stubs {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Data.SQLite;
    using System.Security.Cryptography;
    using System.Text;
    using System.Web.Security;

    internal static class MembershipDatabase {
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS MembershipUsers (UserName nvarchar PRIMARY KEY COLLATE NOCASE, Email nvarchar, PasswordHash nvarchar NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS MembershipUserRoles (UserName nvarchar NOT NULL COLLATE NOCASE, RoleName nvarchar NOT NULL, PRIMARY KEY (UserName, RoleName));";

        public static string ConnectionString(NameValueCollection config) {
            return ConfigurationManager.ConnectionStrings[config["connectionStringName"]].ConnectionString;
        }

        /// <summary>
        /// Runs a statement whose values are @p0, @p1, …; returns the first column of every row.
        /// </summary>
        public static List<object> Run(string connectionString, string sql, params object[] values) {
            using (var connection = new SQLiteConnection(connectionString)) {
                connection.Open();
                using (var command = new SQLiteCommand(Schema, connection))
                    command.ExecuteNonQuery();
                using (var command = new SQLiteCommand(sql, connection)) {
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    var column = new List<object>();
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            column.Add(reader.FieldCount > 0 ? reader.GetValue(0) : null);
                    return column;
                }
            }
        }
    }

    public class SqliteMembershipProvider : MembershipProvider {
        private string connectionString;
        private int minRequiredPasswordLength;

        public override void Initialize(string name, NameValueCollection config) {
            base.Initialize(name, config);
            connectionString = MembershipDatabase.ConnectionString(config);
            // Without the setting the minimum is 6 here, whereas SqlMembershipProvider defaults to
            // 7.
            minRequiredPasswordLength = int.Parse(config["minRequiredPasswordLength"] ?? "6");
        }

        public override int MinRequiredPasswordLength { get { return minRequiredPasswordLength; } }

        private static string Hash(string userName, string password) {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(userName.ToLowerInvariant() + ":" + password)));
        }

        /// <summary>
        /// This stub ignores question, answer, isApproved and providerUserKey, whereas
        /// SqlMembershipProvider checks and stores them.
        /// </summary>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion,
            string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) {
            if (string.IsNullOrEmpty(username))
                status = MembershipCreateStatus.InvalidUserName;
            else if (password == null || password.Length < minRequiredPasswordLength)
                status = MembershipCreateStatus.InvalidPassword;
            else if (GetUser(username, false) != null)
                status = MembershipCreateStatus.DuplicateUserName;
            else {
                MembershipDatabase.Run(connectionString, "INSERT INTO MembershipUsers VALUES (@p0, @p1, @p2)", username, email, Hash(username, password));
                status = MembershipCreateStatus.Success;
                return GetUser(username, false);
            }
            return null;
        }

        /// <summary>
        /// This stub has no failed-attempt count and no lockout, unlike SqlMembershipProvider.
        /// </summary>
        public override bool ValidateUser(string username, string password) {
            return username != null && password != null && MembershipDatabase.Run(connectionString,
                "SELECT 1 FROM MembershipUsers WHERE UserName = @p0 AND PasswordHash = @p1", username, Hash(username, password)).Count > 0;
        }

        /// <summary>
        /// userIsOnline is ignored here, whereas SqlMembershipProvider updates the last activity
        /// when it is true.
        /// </summary>
        public override MembershipUser GetUser(string username, bool userIsOnline) {
            var email = MembershipDatabase.Run(connectionString, "SELECT Email FROM MembershipUsers WHERE UserName = @p0", username);
            if (email.Count == 0)
                return null;
            return new MembershipUser(Name, username, username, email[0] as string, null, null, true, false,
                DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword) {
            if (newPassword == null || newPassword.Length < minRequiredPasswordLength || !ValidateUser(username, oldPassword))
                return false;
            MembershipDatabase.Run(connectionString, "UPDATE MembershipUsers SET PasswordHash = @p1 WHERE UserName = @p0", username, Hash(username, newPassword));
            return true;
        }

        /// <summary>
        /// ApplicationName is fixed to "/" here and can't be set, whereas SqlMembershipProvider
        /// takes it from configuration and allows setting it.
        /// </summary>
        public override string ApplicationName { get { return "/"; } set { throw new NotSupportedException(); } }
        public override bool EnablePasswordReset { get { throw new NotSupportedException(); } }
        public override bool EnablePasswordRetrieval { get { throw new NotSupportedException(); } }
        public override int MaxInvalidPasswordAttempts { get { throw new NotSupportedException(); } }
        public override int MinRequiredNonAlphanumericCharacters { get { throw new NotSupportedException(); } }
        public override int PasswordAttemptWindow { get { throw new NotSupportedException(); } }
        public override MembershipPasswordFormat PasswordFormat { get { throw new NotSupportedException(); } }
        public override string PasswordStrengthRegularExpression { get { throw new NotSupportedException(); } }
        public override bool RequiresQuestionAndAnswer { get { throw new NotSupportedException(); } }
        public override bool RequiresUniqueEmail { get { throw new NotSupportedException(); } }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
    }

    public class SqliteRoleProvider : RoleProvider {
        private string connectionString;

        public override void Initialize(string name, NameValueCollection config) {
            base.Initialize(name, config);
            connectionString = MembershipDatabase.ConnectionString(config);
        }

        public override void AddUsersToRoles(string[] usernames, string[] roleNames) {
            foreach (var user in usernames)
                foreach (var role in roleNames)
                    MembershipDatabase.Run(connectionString, "INSERT OR IGNORE INTO MembershipUserRoles VALUES (@p0, @p1)", user, role);
        }

        public override string[] GetRolesForUser(string username) {
            return MembershipDatabase.Run(connectionString, "SELECT RoleName FROM MembershipUserRoles WHERE UserName = @p0", username)
                .ConvertAll(role => (string)role).ToArray();
        }

        public override bool IsUserInRole(string username, string roleName) {
            return Array.IndexOf(GetRolesForUser(username), roleName) >= 0;
        }

        public override string ApplicationName { get { return "/"; } set { throw new NotSupportedException(); } }
        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }
        public override string[] GetAllRoles() { throw new NotSupportedException(); }
        public override string[] GetUsersInRole(string roleName) { throw new NotSupportedException(); }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override bool RoleExists(string roleName) { throw new NotSupportedException(); }
    }
}
