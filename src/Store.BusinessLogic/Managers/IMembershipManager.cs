namespace Store.BusinessLogic.Managers {
    /// <summary>
    /// Defines methods for managing user memberships.
    /// </summary>
    public interface IMembershipManager {
        /// <summary>
        /// Gets minimal password length for creating new users.
        /// </summary>
        /// <value>
        /// The minimun password length.
        /// </value>
        int MinPasswordLength {
            // Callers use this value when creating users or changing passwords.
            get;
        }

        /// <summary>
        /// Validates a user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns><c>true</c> if specified user name and password combination is valid, otherwise <c>false</c>.</returns>
        bool ValidateUser(string userName, string password);

        /// <summary>
        /// Checks wether a user with given user name exists.
        /// </summary>
        /// <param name="userName">The user name to validate.</param>
        /// <returns><c>true</c> if user with given user name exists, otherwise <c>false</c>.</returns>
        bool UserExists(string userName);

        /// <summary>
        /// Creates a user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <param name="email">The email.</param>
        /// <returns><c>true</c> if user is created successfuly, otherwise <c>false</c>.</returns>
        bool CreateUser(string userName, string password, string email);

        /// <summary>
        /// Changes user's password.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns><c>true</c> if password is changed successfully, otherwise <c>false</c>.</returns>
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
