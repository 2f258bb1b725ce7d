using Auth.Contracts.DTOs.Roles;
using Blazored.LocalStorage;

namespace AuthModule.Services;

/// <summary>The Auth API's calls that give a user a role or take it away.</summary>
public class RoleAPIConsumer(HttpClient http, ILocalStorageService localStorage) : APIConsumer(http, localStorage)
{
    public Task<bool> AddUserToRole(string userId, string role) =>
        Post("api/roles/add", new UserRoleModel { UserId = userId, Role = role });

    public Task<bool> RemoveUserFromRole(string userId, string role) =>
        Post("api/roles/remove", new UserRoleModel { UserId = userId, Role = role });
}
