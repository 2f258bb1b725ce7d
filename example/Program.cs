// The host's part: loads AuthLib's pages and gives them their services, talking to the Auth API at the setting AuthApi.
using AuthModule.Services;
using Blazored.LocalStorage;
using Example.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor.Services;

// Builds the host that serves the AuthLib pages as interactive server components and gives them
// the HttpClient, local storage and authentication services that the Auth API consumers need.
var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
builder.Services.AddBlazoredLocalStorage();
// The Uri is built inside the factory, so a missing AuthApi setting throws when the first consumer
// is resolved, not at startup.
builder.Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(builder.Configuration["AuthApi"]!) });
builder.Services.AddScoped<UserAPIConsumer>();
builder.Services.AddScoped<RoleAPIConsumer>();
builder.Services.AddScoped<AuthStateProvider>();
// Maps AuthenticationStateProvider to the same scoped AuthStateProvider instance, so the SignIn
// that UserAPIConsumer calls notifies the very provider the cascading state listens to.
builder.Services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<AuthStateProvider>());
builder.Services.AddCascadingAuthenticationState();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
// The extra assembly is the one holding the services, so the router also finds the routable pages
// defined there.
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(UserAPIConsumer).Assembly);
app.Run();
