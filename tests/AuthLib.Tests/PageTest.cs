using Auth.Contracts.DTOs.Auth;
using AuthModule.Services;
using Blazored.LocalStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;

namespace AuthLib.Tests;

/// <summary>
/// Renders AuthLib's pages with the services that the example host gives them, on an HttpClient to
/// the Auth API stand-in run in-process. The browser's local storage answers with the last token set.
/// </summary>
public abstract class PageTest : BunitContext, IAsyncLifetime
{
    private readonly WebApplicationFactory<Program> api = new();

    static PageTest() => DefaultWaitTimeout = TimeSpan.FromSeconds(10);

    protected PageTest()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var storedToken = JSInterop.Setup<string?>("localStorage.getItem", _ => true).SetResult(null);
        JSInterop.SetupVoid("localStorage.setItem", call =>
        {
            storedToken.SetResult((string?)call.Arguments[1]);
            return true;
        }).SetVoidResult();
        Services.AddMudServices();
        Services.AddBlazoredLocalStorage();
        Services.AddSingleton(api.CreateClient());
        Services.AddScoped<UserAPIConsumer>();
        Services.AddScoped<RoleAPIConsumer>();
        Services.AddScoped<AuthStateProvider>();
        Services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<AuthStateProvider>());
        Services.AddCascadingAuthenticationState();
    }

    protected AuthStore Store => api.Services.GetRequiredService<AuthStore>();

    protected UserAPIConsumer Users => Services.GetRequiredService<UserAPIConsumer>();

    protected string Uri => Services.GetRequiredService<NavigationManager>().Uri;

    /// <summary>Puts the browser at the page's address before it is rendered.</summary>
    protected void Open(string path) => Services.GetRequiredService<NavigationManager>().NavigateTo(path);

    /// <summary>Registers a user through UserAPIConsumer, and signs them in unless told not to.</summary>
    protected async Task<StubUser> SignUp(string email, bool signIn = true)
    {
        await Users.Register(new RegisterModel { FullName = "Ann Lee", Email = email, Password = "pw1" });
        if (signIn)
            await Users.Login(new TokenRequestModel { Email = email, Password = "pw1" });
        return Store.FindByEmail(email)!;
    }

    /// <summary>The token that the stand-in mailed or texted to the user for that purpose.</summary>
    protected string Mailed(StubUser user, string purpose) =>
        Store.Tokens.Single(token => token.Value == (user.Id, purpose)).Key;

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    // MudBlazor's services dispose only asynchronously.
    async Task IAsyncLifetime.DisposeAsync()
    {
        await base.DisposeAsync();
        await api.DisposeAsync();
    }
}
