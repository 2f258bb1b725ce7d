using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;

namespace AuthModule.Services;

/// <summary>
/// Builds the user from the claims of the JWT that Login stored; anonymous when there is none.
/// </summary>
public class AuthStateProvider(ILocalStorageService localStorage) : AuthenticationStateProvider
{
    public const string TokenKey = "authToken";

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        var token = await localStorage.GetItemAsStringAsync(TokenKey);
        var identity = string.IsNullOrEmpty(token)
            ? new ClaimsIdentity()
            : new ClaimsIdentity(new JwtSecurityTokenHandler().ReadJwtToken(token).Claims, "jwt");
        return new AuthenticationState(new ClaimsPrincipal(identity));
    }

    /// <summary>Keeps the token that Login was answered, and tells the app that the user changed.</summary>
    public async Task SignIn(string token)
    {
        await localStorage.SetItemAsStringAsync(TokenKey, token);
        NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}
