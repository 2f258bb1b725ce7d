/*
 * Holds the request and answer bodies of the Auth API's account and role calls, which travel as
 * JSON: sign-in and registration models, password-reset and phone-change bodies, the user view
 * given by lookups, and the role names. Only the sign-in and registration models carry Required
 * attributes, so only those forms stop empty fields before a call. Every string defaults to empty
 * rather than null, and Roles to an empty list.
 */
using System.ComponentModel.DataAnnotations;

namespace Auth.Contracts.DTOs.Auth
{
    public class TokenRequestModel
    {
        [Required] public string Email { get; set; } = "";
        [Required] public string Password { get; set; } = "";
    }

    public class RegisterModel
    {
        [Required] public string FullName { get; set; } = "";
        [Required] public string Email { get; set; } = "";
        [Required] public string Password { get; set; } = "";
    }

    public class RegisterResult
    {
        /// <summary>
        /// False by default, so the empty RegisterResult that Register falls back to reads as a
        /// failure.
        /// </summary>
        public bool Success { get; set; }
        public string Message { get; set; } = "";
    }

    public class PasswordResetModel
    {
        public string Email { get; set; } = "";
        public string Password { get; set; } = "";
        public string Token { get; set; } = "";
    }

    public class UpdatePhoneNumber
    {
        public string Token { get; set; } = "";
        public string PhoneNumber { get; set; } = "";
    }
}

namespace Auth.Contracts.DTOs.Users
{
    public class UserVM
    {
        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public string Email { get; set; } = "";
        public string PhoneNumber { get; set; } = "";
        public List<string> Roles { get; set; } = new();
    }
}

namespace Auth.Contracts.DTOs.Roles
{
    /// <summary>The body of the role calls: which user gains or loses which role.</summary>
    public class UserRoleModel
    {
        public string UserId { get; set; } = "";
        public string Role { get; set; } = "";
    }
}

namespace Auth.Contracts.AppEnum
{
    public enum Roles
    {
        Admin,
        User
    }
}
