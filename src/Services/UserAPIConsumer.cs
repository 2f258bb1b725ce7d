/*
 * Wraps each Auth API account call in a method built on the base class's Send, which attaches any
 * stored token. Most calls report only whether the status was a success. Register, GetUser and
 * GetUsers read JSON, and fall back to empty objects instead of null.
 */
using System.Net.Http.Json;
using Auth.Contracts.DTOs.Auth;
using Auth.Contracts.DTOs.Users;
using Blazored.LocalStorage;

namespace AuthModule.Services;

/// <summary>
/// The Auth API's account calls. Login hands the answered JWT to the AuthStateProvider, which keeps it
/// in local storage, so that the sign-in shows at once.
/// </summary>
public class UserAPIConsumer(HttpClient http, ILocalStorageService localStorage, AuthStateProvider authStateProvider)
    : APIConsumer(http, localStorage)
{
    public async Task<bool> Login(TokenRequestModel model)
    {
        var response = await Send(HttpMethod.Post, "api/auth/login", model);
        if (!response.IsSuccessStatusCode)
            return false;
        // The answer body is the raw JWT text, not JSON. SignIn stores it before Login returns, so
        // the next Send already carries it.
        await authStateProvider.SignIn(await response.Content.ReadAsStringAsync());
        return true;
    }

    public async Task<RegisterResult> Register(RegisterModel model)
    {
        var response = await Send(HttpMethod.Post, "api/auth/register", model);
        // The body is read whatever the status, since a refused registration still answers with a
        // RegisterResult that carries the message, such as the already-registered one.
        return await response.Content.ReadFromJsonAsync<RegisterResult>() ?? new RegisterResult();
    }

    public Task<bool> ConfirmEmail(string token) => Post("api/auth/confirm-email", new { token });

    public Task<bool> ResendConfirmation() => Post("api/auth/resend-confirmation");

    public Task<bool> RequestResetPassword(string email) => Post("api/auth/request-reset-password", new { email });

    public Task<bool> ResetPassword(PasswordResetModel model) => Post("api/auth/reset-password", model);

    public Task<bool> SendPhoneNumberToken(string phoneNumber) => Post("api/auth/phone-token", new { phoneNumber });

    public Task<bool> UpdatePhoneNumber(UpdatePhoneNumber model) => Post("api/auth/update-phone", model);

    public Task<bool> ChangeEmail(string email) => Post("api/auth/change-email", new { email });

    public async Task<UserVM> GetUser(string id)
    {
        var response = await Send(HttpMethod.Get, $"api/users/{Uri.EscapeDataString(id)}");
        return response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<UserVM>() ?? new() : new();
    }

    public async Task<List<UserVM>> GetUsers()
    {
        var response = await Send(HttpMethod.Get, "api/users");
        return response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<List<UserVM>>() ?? new() : new();
    }
}
